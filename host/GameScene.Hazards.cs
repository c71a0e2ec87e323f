/*
 * Builds the hazard prefabs for the game scene and registers each with parts.Spawnable under a
 * type and subtype pair, then adds a Spawner per type with its pool name and spawn/despawn
 * offsets. Spawn points laid out later name only these same pairs, so a point finds its prefab
 * through whatever was registered under that pair here. After the prefabs, GameHazards adds the
 * damage effects, lays out level 0 through HazardsLayout and fills the pause, dashboard and
 * game-over screens through GameScreens. All of these methods share state only through the parts
 * object. Child and ScreenObject are plain lookups that return null when nothing matches.
 */
using System.Collections.Generic;
using DataTransfer;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// Level 1 from x 40 on: a trap, a switch that turns off the trap after it, an NPC, a checkpoint, a projectile
	// trigger, coins, a rare item; from x 72 a bomb, a hypnotizing NPC, quicksand, a treasure hunter pickup and
	// the complete gate; plus the damage list and the game UI screens' contents.
	public static partial class Scenes
	{
		static partial void GameHazards(GameSceneParts parts)
		{
			// A layer mask, not a layer index: one bit shifted to the Player layer's index, so a
			// layer index of 8 would give 1 << 8 = 256. It becomes the contactLayers of the
			// checkpoint and the lever below.
			int player = 1 << Layer(PhysicalLayers.PLAYER);

			GameObject spikes = Spikes(parts.prefab("Spikes"));
			// The Trap spawn point in HazardsLayout asks for StaticTrap with subtype Default,
			// which resolves to this prefab.
			parts.Spawnable(CustomItemType.StaticTrap, CustomItemType.Default, spikes);
			parts.Spawner<StaticTrapManager>(CustomItemType.StaticTrap, "Traps", s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			GameObject gateTrap = parts.prefab("Spike gate");
			Add<DamageListener>(gateTrap);
			// The spikes live in a child, so Spikes sets autoInit to true for them, because that
			// child already has a parent.
			Spikes(parts.part("Spikes on", gateTrap));
			TriggeredTrapBehaviour triggered = Add<TriggeredTrapBehaviour>(gateTrap);
			// The on state is taken as the gate's first child, which relies on "Spikes on" being
			// the first part created under the gate; adding another part before it would change
			// which object counts as on.
			triggered.stateOn = gateTrap.transform.GetChild(0).gameObject;
			triggered.stateOff = parts.part("Spikes off", gateTrap);
			// Toggler puts an Animator driven by the bool "Activated" and a ToggleAnimationManager
			// on the gate object itself.
			triggered.animationManager = Toggler(gateTrap);
			triggered.soundManager = Sounds(gateTrap, new[] { PlaylistType.SwitchOn, PlaylistType.SwitchOff, PlaylistType.Destroy });
			parts.Spawnable(CustomItemType.ToggleTrap, CustomItemType.ToggleTrap, gateTrap);
			parts.Spawner<ToggleBlockManager>(CustomItemType.ToggleTrap, "Toggle traps", s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			GameObject checkpoint = parts.prefab("Checkpoint");
			Add<BoxCollider2D>(checkpoint, b => { b.isTrigger = true; b.size = new Vector2(1f, 4f); });
			GameObject glow = parts.part("Checkpoint glow", checkpoint);
			parts.part("Sparks", glow).AddComponent<ParticleSystem>();
			Add<SavePointBehaviour>(checkpoint, s =>
			{
				s.contactLayers = player;
				s.availabilityVFX = glow.AddComponent<FoldedVFX>();
				s.icon = parts.part("Checkpoint flag", checkpoint);
			});
			GameObject lever = parts.prefab("Switch");
			Add<BoxCollider2D>(lever, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<TrapTriggerBehaviour>(lever, t => { t.contactLayers = player; t.indicator = Toggler(lever); t.soundManager = Sounds(lever, new[] { PlaylistType.SwitchOn }); });
			parts.Spawnable(CustomItemType.Checkpoint, CustomItemType.Default, checkpoint);
			// The lever is registered under the Checkpoint type with the TrapTrigger subtype, so
			// checkpoints and levers come from the same Checkpoints spawner. The Switch spawn
			// point therefore uses type Checkpoint with subType TrapTrigger.
			parts.Spawnable(CustomItemType.Checkpoint, CustomItemType.TrapTrigger, lever);
			parts.Spawner<CheckpointManager>(CustomItemType.Checkpoint, "Checkpoints", s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			parts.Spawnable(CustomItemType.NPC, CustomItemType.NPCStartled, Boar(parts));
			// Unlike the other spawners here, the NPC spawner despawns 2 units behind rather than
			// 1.
			parts.Spawner<NPCManager>(CustomItemType.NPC, PoolName.NPC, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });

			GameObject arrow = parts.prefab("Arrow");
			arrow.layer = Layer(PhysicalLayers.TRAP);
			Add<CircleCollider2D>(arrow, c => { c.isTrigger = true; c.radius = 0.2f; });
			// Unity reports 2D trigger contacts only when a Rigidbody2D is involved; a kinematic
			// body is moved by code and gets no gravity.
			Add<Rigidbody2D>(arrow, r => r.isKinematic = true);
			Add<DamageListener>(arrow);
			Add<ProjectileBehaviour>(arrow, p => p.soundManager = Sounds(arrow, new[] { PlaylistType.Idle, PlaylistType.Move, PlaylistType.Destroy }));
			GameObject marker = parts.prefab("Arrow warning");
			// The warning marker is a 40 by 40 UI widget with a "!" label; its Marker3D component,
			// not the GameObject, is what the spawner receives.
			Add<UIWidget>(marker, w => w.SetDimensions(40, 40));
			Add<UILabel>(parts.part("Arrow warning sign", marker), l => l.text = "!");
			parts.Spawnable(CustomItemType.Projectile, CustomItemType.Default, arrow);
			parts.Spawner<PreloadedProjectileManager>(CustomItemType.Projectile, PoolName.PROJECTILES, s =>
			{
				s.markerPrefab = marker.AddComponent<Marker3D>();
				s.gameScreen = parts.ui.gameScreen.gameObject;
			});

			parts.Spawnable(CustomItemType.RareCollectible, CustomItemType.Default, Pickup<GemBehaviour>("Rare item"));
			parts.Spawner<RareCollectibleManager>(CustomItemType.RareCollectible, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			// StatusHazards registers more StaticTrap subtypes (bomb, quicksand) and the Hypnosis
			// NPC. These reuse the StaticTrap and NPC spawners made above; StatusHazards adds only
			// a PowerupManager spawner of its own.
			StatusHazards(parts);

			// Damage entries are keyed by the damager's type name as a string, here
			// "KineticDamager". Renaming that class changes the key.
			parts.damageManager.damagesList.Add(new DamageInfo { damageType = typeof(KineticDamager).Name, successVFX = Effect("Kinetic hit").transform });
			parts.damageManager.damagesList.Add(new DamageInfo { damageType = typeof(FireDamager).Name, successVFX = Effect("Fire hit").transform });

			HazardsLayout(parts);
			GameScreens(parts);
		}

		// A spike trap on the Trap layer: one hit to whoever of the Player layer runs into it.
		static GameObject Spikes(GameObject go)
		{
			go.layer = Layer(PhysicalLayers.TRAP);
			Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 0.6f); b.offset = new Vector2(0f, 0.3f); });
			Add<DamageListener>(go);
			Add<TrapBehaviour>(go, t => { t.autoInit = go.transform.parent != null; t.soundManager = Sounds(go, new[] { PlaylistType.Idle, PlaylistType.Destroy }); });
			return go;
		}

		// The on/off animation of a switch or a triggered trap (bool "Activated").
		static ToggleAnimationManager Toggler(GameObject go)
		{
			Engine.AnimatorState(go.AddComponent<Animator>(), "Activated", 0.3f);
			return go.AddComponent<ToggleAnimationManager>();
		}

		// A startled NPC: on guard until the player is in sight, then it jumps (JumpStateBehaviour on the jump
		// state) and dashes at the player; a touch hurts.
		static GameObject Boar(GameSceneParts parts)
		{
			GameObject go = parts.prefab("Boar");
			go.layer = Layer(PhysicalLayers.NPC);
			Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 0.8f); b.offset = new Vector2(0f, 0.4f); });
			Add<MovementController2D>(go, m => m.collisionMask = 1 << Layer(PhysicalLayers.SOLID));
			Add<NPCMovementOperator>(go, m => m.moveSpeed = 4f);
			Animator animator = go.AddComponent<Animator>();
			Engine.AnimatorState(animator, "VerticalVelocity", 0.6f, new JumpStateBehaviour());
			Engine.AnimatorState(animator, "Shoot", 0.5f, new AttackStateBehaviour());
			Engine.AnimatorState(animator, "PrepareAttack", 0.5f, new PrepareAttackStateBehaviour());
			Engine.AnimatorLayers(animator, "Attack Layer");
			Add<NPCAnimationManager>(go, a => a.animator = animator);
			Add<DamageListener>(go);
			Add<NPCBehaviour>(go, n =>
			{
				n.calmStateType = typeof(NPCLogic.GuardState).FullName;
				n.actionStateType = typeof(NPCLogic.StartledState).FullName;
				n.defaultSightDirection = HorizontalSide.Left;
				n.soundManager = Sounds(go, new[] { PlaylistType.Attack, PlaylistType.Move, PlaylistType.Destroy });
			});
			return go;
		}

		static void HazardsLayout(GameSceneParts parts)
		{
			// Nothing below runs unless the levels are being built fresh; otherwise level 0 keeps
			// the points it already has.
			if (!parts.levelsFresh)
				return;
			// Each x is the centre of a 6-unit ground piece: 51 gives 48 to 54, 57 gives 54 to 60,
			// and so on up to 66 to 72. The pieces meet end to end, so the ground runs unbroken
			// from 48 to 72.
			foreach (float x in new[] { 51f, 57f, 63f, 69f })
				parts.Ground(parts.levels[0], x - 3f, x + 3f);
			parts.Point<StaticTrapSpawnPoint>(0, "Trap", CustomItemType.StaticTrap, 40f, 0f, p => p.subtype = CustomItemType.Default);
			// The switch and the spike gate at 46 share the id "spike gate", which ties the
			// trigger to that gate; the gate starts with toggled set to true.
			parts.Point<TrapTriggerSpawnPoint>(0, "Switch", CustomItemType.Checkpoint, 43f, 0f, p => { p.subType = CustomItemType.TrapTrigger; p.id = "spike gate"; });
			parts.Point<ToggleSpawnPoint>(0, "Spike gate", CustomItemType.ToggleTrap, 46f, 0f, p => { p.subtype = CustomItemType.ToggleTrap; p.id = "spike gate"; p.toggled = true; });
			parts.Point<NPCSpawnPoint>(0, "NPC", CustomItemType.NPC, 52f, 0f, p => { p.subtype = CustomItemType.NPCStartled; p.sightRange = 4f; p.idleDelay = 0.2f; });
			parts.Point<SaveSpawnPoint>(0, "Checkpoint", CustomItemType.Checkpoint, 57f, 0.5f);
			// A trigger strip 0.5 wide and 4 tall at x 60 with id "arrow". It matches the id of
			// the arrow spawn point at 66, which fires horizontally after a 0.3 delay at speed 6.
			GameObject trigger = parts.part("Projectile trigger", parts.levels[0]);
			trigger.transform.position = new Vector3(60f, 1f, 0f);
			Add<BoxCollider2D>(trigger, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<ProjectileTrigger>(trigger, t => t.id = "arrow");
			parts.Point<ProjectileSpawnPoint>(0, "Arrow", CustomItemType.Projectile, 66f, 0.5f, p =>
			{
				p.id = "arrow";
				p.direction = ProjectileSpawnDirection.Horizontal;
				p.delay = 0.3f;
				p.speed = 6f;
			});
			foreach (float x in new[] { 42f, 48f, 55f, 61f, 65f })
				parts.Point<SpawnPoint>(0, "Coin", CustomItemType.Coin, x, 0.5f);
			parts.Point<SpawnPoint>(0, "Rare item", CustomItemType.RareCollectible, 67f, 0.5f);
			// A second run of 6-unit pieces, from 72 to 96, that continues the first one.
			foreach (float x in new[] { 75f, 81f, 87f, 93f })
				parts.Ground(parts.levels[0], x - 3f, x + 3f);
			// The bomb uses the BombDetermined subtype with a fixed explosion direction of (0.5,
			// 1) and a force of 4.
			parts.Point<StaticTrapSpawnPoint>(0, "Bomb", CustomItemType.StaticTrap, 75f, 0f, p =>
			{
				p.subtype = CustomItemType.BombDetermined;
				p.explosionDirection = new Vector2(0.5f, 1f);
				p.explosionForce = 4f;
			});
			parts.Point<NPCSpawnPoint>(0, "Hypnotizer", CustomItemType.NPC, 81f, 0f, p => { p.subtype = CustomItemType.Hypnosis; p.sightRange = 4f; p.idleDelay = 0.2f; });
			parts.Point<StaticTrapSpawnPoint>(0, "Quicksand", CustomItemType.StaticTrap, 86f, 0f, p => p.subtype = CustomItemType.Quicksand);
			parts.Point<SpawnPoint>(0, "Treasure hunter", CustomItemType.TreasureHunterBonus, 90f, 0.5f);
			// The complete gate is moved, not created: it must already exist as a direct child of
			// level 0 named "CompleteGate".
			Child(parts.levels[0], "CompleteGate").transform.position = new Vector3(95f, 1f, 0f);
		}

		// The status hazards: a bomb that knocks the player back (stun), an NPC whose hypnosis slows the player,
		// quicksand that draws the player in; and a pickup that sends its channel. The bot runs into the traps.
		static void StatusHazards(GameSceneParts parts)
		{
			GameObject bomb = parts.prefab("Bomb");
			bomb.layer = Layer(PhysicalLayers.PLAYER);
			Add<BoxCollider2D>(bomb, b => { b.isTrigger = true; b.size = new Vector2(0.6f, 0.6f); b.offset = new Vector2(0f, 0.3f); });
			Add<DamageListener>(bomb);
			// The bomb and the quicksand both carry an IAHint with ignore set.
			Add<IAHint>(bomb, h => h.ignore = true);
			Add<ExplosiveTrapBehaviour>(bomb, e => { e.VFXPrefab = Effect("Explosion"); e.soundManager = Sounds(bomb, new[] { PlaylistType.Idle, PlaylistType.Destroy }); });
			parts.Spawnable(CustomItemType.StaticTrap, CustomItemType.BombDetermined, bomb);

			GameObject sand = parts.prefab("Quicksand");
			sand.layer = Layer(PhysicalLayers.QUICKSAND);
			Add<BoxCollider2D>(sand, b => { b.isTrigger = true; b.size = new Vector2(2f, 0.6f); b.offset = new Vector2(0f, 0.3f); });
			Add<DamageListener>(sand);
			Add<IAHint>(sand, h => h.ignore = true);
			Add<QuickSandTrap>(sand, q => q.soundManager = Sounds(sand, new[] { PlaylistType.Idle, PlaylistType.Destroy }));
			parts.Spawnable(CustomItemType.StaticTrap, CustomItemType.Quicksand, sand);

			GameObject npc = parts.prefab("Hypnotizer");
			npc.layer = Layer(PhysicalLayers.NPC);
			Add<BoxCollider2D>(npc, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 1f); b.offset = new Vector2(0f, 0.5f); });
			Add<MovementController2D>(npc, m => m.collisionMask = 1 << Layer(PhysicalLayers.SOLID));
			Add<NPCMovementOperator>(npc);
			Animator animator = npc.AddComponent<Animator>();
			Engine.AnimatorState(animator, "PrepareAttack", 0.5f, new PrepareAttackStateBehaviour());
			Engine.AnimatorState(animator, "Shoot", 1f, new AttackStateBehaviour());
			Engine.AnimatorLayers(animator, "Attack Layer");
			Add<NPCAnimationManager>(npc, a => a.animator = animator);
			Add<DamageListener>(npc);
			GameObject gaze = parts.part("Hypnotic gaze", npc);
			gaze.layer = Layer(PhysicalLayers.QUICKSAND);
			// The gaze box sits on the Quicksand layer and starts disabled; it is 3 by 2, lifted
			// by 1 so its bottom edge rests on the NPC's feet.
			Add<BoxCollider2D>(gaze, b => { b.isTrigger = true; b.size = new Vector2(3f, 2f); b.offset = new Vector2(0f, 1f); b.enabled = false; });
			// The hypnotize skill lives on the gaze child and is the only permanent skill. Setting
			// availableLayers to -1 sets every bit of the mask, which means all layers.
			SkillsManager skills = Add<SkillsManager>(npc, s => s.permanentSkills = new PermanentSkill[] { Add<HypnotizeSkill>(gaze, h => h.availableLayers = -1) });
			// The NPC's behaviour receives the SkillsManager built just above, and its attack
			// lasts 1 second.
			Add<NPCBehaviour>(npc, n =>
			{
				n.skillManager = skills;
				n.attackDuration = 1f;
				n.calmStateType = typeof(NPCLogic.GuardState).FullName;
				n.actionStateType = typeof(NPCLogic.HypnotizeState).FullName;
				n.defaultSightDirection = HorizontalSide.Left;
				n.soundManager = Sounds(npc, new[] { PlaylistType.Destroy });
			});
			parts.Spawnable(CustomItemType.NPC, CustomItemType.Hypnosis, npc);

			parts.Spawnable(CustomItemType.TreasureHunterBonus, CustomItemType.TreasureHunterBonus, Pickup<TreasureHunterBehaviour>("Treasure hunter", t => t.period = 1f));
			parts.Spawner<PowerupManager>(CustomItemType.TreasureHunterBonus, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });
		}

		/// <summary>
		/// Only direct children are searched, and the first child with the exact name wins;
		/// grandchildren are not looked at, and the method returns null on no match.
		/// </summary>
		static GameObject Child(GameObject parent, string name)
		{
			for (int i = 0; i < parent.transform.childCount; i++)
				if (parent.transform.GetChild(i).name == name)
					return parent.transform.GetChild(i).gameObject;
			return null;
		}

		/// <summary>
		/// Returns the stateOn object of the first screen whose type matches, or null if no screen
		/// has that type.
		/// </summary>
		static GameObject ScreenObject(GameSceneParts parts, ToggleUIObjects type)
		{
			foreach (ToggleObject screen in parts.ui.Screens)
				if (screen.screenType == type)
					return screen.stateOn;
			return null;
		}

		/// <summary>
		/// Makes an object with one label child named after it plus "Label", for example
		/// "CoinsBadge" with "CoinsBadgeLabel".
		/// </summary>
		static GameObject Badge(string name, GameObject parent, string text)
		{
			GameObject go = Obj(name, parent);
			Label(name + "Label", go, text);
			return go;
		}

		/// <summary>
		/// Always builds the four badges in the same order (coins, rare item, no power-up, no
		/// revive) and passes them to set in that order. It returns ui unchanged, so the call can
		/// be chained.
		/// </summary>
		static T Badges<T>(T ui, GameObject parent, System.Action<T, GameObject, GameObject, GameObject, GameObject> set)
		{
			set(ui, Badge("CoinsBadge", parent, "all coins"), Badge("RareBadge", parent, "rare item"),
				Badge("NoPowerUpBadge", parent, "no power-up"), Badge("NoReviveBadge", parent, "no revive"));
			return ui;
		}

		// Game: a pause button; Pause: resume, restart, quit; Dashboard: badges, coins, bonus, next, restart, exit;
		// GameOver and GameOverRevive: badges and a tap object.
		static void GameScreens(GameSceneParts parts)
		{
			GameObject pauseButton = Button("PauseButton", parts.ui.gameScreen.gameObject);
			Add<PauseButton>(pauseButton);
			// The same button carries a PauseButton component, and its UISprite is stored on the
			// game screen.
			parts.ui.gameScreen.pauseButton = Add<UISprite>(pauseButton);
			GameObject pause = ScreenObject(parts, ToggleUIObjects.Pause);
			// Resume reuses the PauseButton component, with sendedData set to false.
			Add<PauseButton>(Button("ResumeButton", pause), p => p.sendedData = false);
			Add<RestartButton>(Button("PauseRestartButton", pause));
			Add<GameExitButton>(Button("QuitButton", pause));

			GameObject dashboard = ScreenObject(parts, ToggleUIObjects.Dashboard);
			Badges(parts.ui.dashboard, dashboard, (d, coins, rare, powerup, revive) =>
			{
				d.coins = coins;
				d.rare = rare;
				d.powerup = powerup;
				d.revive = revive;
			});
			DashboardUI ui = parts.ui.dashboard;
			ui.coinsCollected = Label("CoinsCollected", dashboard);
			ui.coinsLimit = Label("CoinsLimit", dashboard);
			ui.bonusGroup = Obj("BonusGroup", dashboard, false);
			ui.bonusCounter = Label("BonusCounter", ui.bonusGroup);
			// Each dashboard button sends a single DataType: next level, restart or exit.
			Add<SendDataButton>(Button("NextButton", dashboard), s => s.dataType = DataType.GoToNextLevel);
			Add<SendDataButton>(Button("DashboardRestartButton", dashboard), s => s.dataType = DataType.DashboardRestart);
			Add<SendDataButton>(Button("DashboardExitButton", dashboard), s => s.dataType = DataType.DashboardExit);

			// The keyboard controller is looked up once by child name on the scene root, and the
			// same instance is given to the tap objects of both game-over screens.
			KeyboardController keyboard = Child(parts.root, "KeyboardController").GetComponent<KeyboardController>();
			foreach (ToggleUIObjects type in new[] { ToggleUIObjects.GameOver, ToggleUIObjects.GameOverRevive })
			{
				GameObject screen = ScreenObject(parts, type);
				Badges(Add<GameOverUI>(screen), screen, (g, coins, rare, powerup, revive) =>
				{
					g.coins = coins;
					g.rare = rare;
					g.powerup = powerup;
					g.revive = revive;
				});
				// The GameOver screen gets "TapToRestart"; the GameOverRevive screen gets
				// "TapToRevive".
				GameObject tap = Button(type == ToggleUIObjects.GameOver ? "TapToRestart" : "TapToRevive", screen);
				Add<InterractListener>(tap, i => i.inputManager = keyboard);
			}
		}
	}
}
