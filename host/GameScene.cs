/*
 * Builds the game scene in code. BuildGame fills empty level prefabs of both worlds with spawn
 * points, then creates the camera, the UI screens, and the "Game" root holding the GameManager and
 * its world collections. It then hands a GameSceneParts bundle to a series of partial hooks that
 * add their own prefabs. GameSceneParts carries the shared state: levels, the spawnable
 * collection, the spawner and pool parents, and the pending list. Its helpers append spawn points,
 * spawnables, spawners, pools and screens to that state. The order matters: the built-in pools and
 * spawners exist before the hooks run, GamePickups runs last, and the ice pools are mirrored from
 * the jungle pools only after every hook has added its own.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// What scene 2's builder hands to the hooks of the other parts (hazards, power-ups, tutorial).
	public class GameSceneParts
	{
		public GameManager gameManager;
		public GameUI ui;
		public CameraBehaviour camera;
		public DamageManager damageManager;
		public GameObject root;                    // the scene object "Game" (GameManager); put new scene objects under it
		public GameObject[] levels;                // world 0's level prefabs, index = level index
		public GameObject[] iceLevels;             // world 1's level prefabs, index = level index (Scenes.IceLevels)
		/// <summary>
		/// Set by BuildGame only when at least one world-0 level prefab had no children this load.
		/// Point checks it, so the hooks add spawn points only to freshly filled prefabs.
		/// </summary>
		public bool levelsFresh;                   // the level prefabs are being filled (first load of scene 2)
		public CustomCollection spawnables;        // this world's spawnable collection: spawner type -> subtype -> prefab
		public CustomPrefabCollection spawnManagers; // spawner type -> spawner object
		public GameObject pools;                   // the world's pools (SpawnPool children)
		public GameObject spawnersRoot;            // parent of the spawner objects
		public Func<string, GameObject> prefab;    // Engine.Prefab
		public Func<string, GameObject, GameObject> part; // a child object inside a prefab

		// A spawn point of type T in the level prefab (only while levelsFresh; else null).
		public T Point<T>(int level, string name, CustomItemType type, float x, float y, Action<T> set = null) where T : SpawnPoint
		{
			// Indexes into levels. A GameSceneParts built with levels = { level }, as FillLevel
			// does, therefore has that prefab as level 0; any other index throws.
			return Point(levels[level], name, type, x, y, set);
		}

		// A spawn point of type T in a level prefab such as iceLevels[i] (only while levelsFresh; else null).
		public T Point<T>(GameObject level, string name, CustomItemType type, float x, float y, Action<T> set = null) where T : SpawnPoint
		{
			// Already populated prefabs are left untouched, so a second load doesn't stack
			// duplicate points. In that case set is never called, and callers get null back.
			if (!levelsFresh)
				return null;
			// The new object is a child of the level prefab. Its position below is set in world
			// coordinates, not local ones.
			GameObject go = part(name, level);
			go.transform.position = new Vector3(x, y, 0f);
			T point = go.AddComponent<T>();
			point.type = type;
			// set runs after type is assigned, so it can read or override the type and fill
			// subtype-specific fields such as platformType.
			if (set != null)
				set(point);
			return point;
		}

		// Ground from x `from` to x `to` in a level prefab, its top at y 0: a block (tile) each unit (only while levelsFresh).
		public void Ground(GameObject level, float from, float to)
		{
			// Tiles sit on half units so each one-wide block covers one whole unit. Example: from
			// 2, to 8 gives x = 2.5, 3.5 … 7.5, which is six tiles covering 2 to 8. A span shorter
			// than half a unit gives no tile.
			for (float x = from + 0.5f; x < to; x++)
				Point<PlatformSpawnPoint>(level, "Platform", CustomItemType.Platform, x, 0f, p => p.platformType = CustomItemType.Platfrom_Top);
		}

		// A spawnable prefab: the world's sub-collection of spawnerType gets subtype -> prefab (made if missing).
		public void Spawnable(CustomItemType spawnerType, CustomItemType subtype, GameObject prefab)
		{
			// Linear scan over the world's entries. If several share spawnerType, the last one
			// wins. The cast throws if that entry's item isn't a CustomPrefabCollection.
			CustomPrefabCollection sub = null;
			foreach (CustomItemInfo info in spawnables.collection)
				if (info.type == spawnerType)
					sub = (CustomPrefabCollection)info.item;
			if (sub == null)
			{
				// Each new sub-collection is another component on the same spawnables object.
				// Subtypes aren't checked for duplicates, so adding one twice appends a second
				// entry.
				sub = spawnables.gameObject.AddComponent<CustomPrefabCollection>();
				sub.collection = new List<PrefabItemInfo>();
				spawnables.collection.Add(new CustomItemInfo { type = spawnerType, item = sub });
			}
			sub.collection.Add(new PrefabItemInfo { type = subtype, item = prefab });
		}

		// A spawner of spawnerType on a new object under spawnersRoot, registered in spawnManagers, with its pool.
		public T Spawner<T>(CustomItemType spawnerType, string poolName, Action<T> set = null) where T : SpawnManager
		{
			// The object is created inactive, so its components' Awake waits until it is switched
			// on, after all fields below are set. It is kept in pending together with the pools.
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			go.transform.parent = spawnersRoot.transform;
			pending.Add(go);
			T spawner = go.AddComponent<T>();
			spawner.poolName = poolName;
			spawner.spawnItems = new List<PrefabItemInfo>();
			// Empty defaults keep the spawner from holding null lists; set may replace or fill
			// them.
			spawner.spawnPoints = new Transform[0];
			if (set != null)
				set(spawner);
			// The registered item is the spawner's GameObject, not the component. It is added
			// after set, so set cannot stop the registration.
			spawnManagers.collection.Add(new PrefabItemInfo { type = spawnerType, item = go });
			// Spawners naming the same poolName share one pool, since Pool reuses an existing one.
			Pool(poolName);
			return spawner;
		}

		// The pool of that name under pools (made if missing).
		public SpawnPool Pool(string poolName)
		{
			// Only direct children of pools are searched, matched by SpawnPool.poolName rather
			// than by object name. In BuildGame, pools is the jungle pools object.
			for (int i = 0; i < pools.transform.childCount; i++)
			{
				SpawnPool existing = pools.transform.GetChild(i).GetComponent<SpawnPool>();
				if (existing != null && existing.poolName == poolName)
					return existing;
			}
			// The object name equals poolName. The mirroring loop at the end of BuildGame relies
			// on this, because it copies names.
			var go = new GameObject(poolName);
			go.SetActive(false);
			go.transform.parent = pools.transform;
			pending.Add(go);
			SpawnPool pool = go.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			return pool;
		}

		// A UI screen of the game UI (its stateOn object starts hidden), added to ui.Screens.
		public ToggleObject Screen(ToggleUIObjects type)
		{
			var go = new GameObject(type.ToString());
			go.SetActive(false);
			go.transform.parent = ui.transform;
			var screen = new ToggleObject { screenType = type, stateOn = go };
			// ui.Screens is replaced by a new, longer array on each call, so a reference to the
			// old array won't include this screen. ui.Screens must be non-null; BuildGame assigns
			// it before any hook runs.
			var screens = new List<ToggleObject>(ui.Screens);
			screens.Add(screen);
			ui.Screens = screens.ToArray();
			return screen;
		}

		/// <summary>
		/// Shared list that Spawner and Pool append their inactive objects to; BuildGame sets it to
		/// _pending. It is null in the bundles made by FillLevel and StartLevel, so Spawner and
		/// Pool must not be called on those.
		/// </summary>
		internal List<GameObject> pending;
	}

	public static partial class Scenes
	{
		/// <summary>
		/// Partial methods: when no implementing declaration exists, C# drops both the declaration
		/// and the calls in BuildGame.
		/// </summary>
		static partial void GameHazards(GameSceneParts parts);
		static partial void GamePowerUps(GameSceneParts parts);
		static partial void GameTutorial(GameSceneParts parts);
		// World 1's levels, one a group (Scenes.IceLevels), each in a file of its own.
		static partial void GameTraps(GameSceneParts parts);
		static partial void GameProjectiles(GameSceneParts parts);
		static partial void GameNPCs(GameSceneParts parts);
		static partial void GamePickups(GameSceneParts parts);
		static partial void GameAnchors(GameSceneParts parts);
		static partial void GamePlatforms(GameSceneParts parts);
		static partial void GameWindAndSlides(GameSceneParts parts);

		// a child of a prefab (kept out of the scene like its root)
		static GameObject Part(string name, GameObject parent)
		{
			// Assigning transform.parent keeps the child's world position, so callers that set
			// position afterwards work in world space.
			GameObject go = Engine.Prefab(name);
			go.transform.parent = parent.transform;
			return go;
		}

		static int Layer(string name)
		{
			// Gives -1 for a layer name that the project doesn't define.
			return LayerMask.NameToLayer(name);
		}

		// The clips each of the player's sound managers plays (one blank clip a playlist, named by its type).
		static readonly Dictionary<Type, PlaylistType[]> PlayerSounds = new Dictionary<Type, PlaylistType[]>
		{
			{ typeof(LegsSounds), new[] { PlaylistType.Run, PlaylistType.PushOff, PlaylistType.Landing } },
			{ typeof(ArmsSounds), new[] { PlaylistType.SwingForward, PlaylistType.SwingBack } },
			{ typeof(BodySounds), new[] { PlaylistType.Hit } },
			{ typeof(VoiceSounds), new[] { PlaylistType.Arthur, PlaylistType.Haya, PlaylistType.Wyatt } },
			{ typeof(WeaponSounds), new[] { PlaylistType.Arthur, PlaylistType.Haya, PlaylistType.Wyatt } },
		};

		/// <summary>
		/// Builds a SoundManager with its own playlists plus one child object per sub-manager type.
		/// Each child takes its playlists from PlayerSounds, so every type passed must be a key
		/// there (otherwise KeyNotFoundException) and must derive from SoundManager (otherwise the
		/// cast throws). Example: the player's root gets five children with 3, 2, 1, 3 and 3
		/// playlists; the rope gets one Destroy playlist and no children.
		/// </summary>
		static SoundManager Sounds(GameObject parent, PlaylistType[] lists, params Type[] subManagers)
		{
			SoundManager sound = parent.AddComponent<SoundManager>();
			sound.playlists = SoundLists(parent, lists);
			sound.managers = new SoundManager[subManagers.Length];
			for (int i = 0; i < subManagers.Length; i++)
			{
				GameObject go = Engine.Prefab(subManagers[i].Name);
				go.transform.parent = parent.transform;
				var sub = (SoundManager)go.AddComponent(subManagers[i]);
				sub.playlists = SoundLists(go, PlayerSounds[subManagers[i]]);
				// Leaf managers get an empty array rather than null.
				sub.managers = new SoundManager[0];
				sound.managers[i] = sub;
			}
			return sound;
		}

		static Playlist[] SoundLists(GameObject go, PlaylistType[] types)
		{
			// One AudioSource on the object is shared by all its playlists. An empty list adds
			// none and leaves output null, as with the player root's own playlists. Each
			// playlist's clip is named after its PlaylistType.
			AudioSource output = types.Length > 0 ? go.AddComponent<AudioSource>() : null;
			return Array.ConvertAll(types, type => Playlist(type, output, type.ToString()));
		}

		// The avatar of a character (the skin prefab): Animator with its states, Spine renderer, AvatarInfo.
		static GameObject Avatar(string name)
		{
			GameObject avatar = Engine.Prefab(name);
			Animator animator = avatar.AddComponent<Animator>();
			// Ten common states share 0.5, while Hypnotized uses 1 and "!Hypnotized" also carries
			// a HypnotizeStateBehaviour.
			foreach (string state in new[] { "Jump", "Run", "Fall", "Swing", "Overshoot", "Dead", "Grounded", "Wreck", "TryToConnect", "Skate" })
				Engine.AnimatorState(animator, state, 0.5f);
			Engine.AnimatorState(animator, "Hypnotized", 1f);
			Engine.AnimatorState(animator, "!Hypnotized", 0.5f, new HypnotizeStateBehaviour());
			Engine.AnimatorLayers(animator, "Aim layer", "Hypnotized layer");
			avatar.AddComponent<MeshRenderer>();
			avatar.AddComponent<SkeletonRenderer>();
			avatar.AddComponent<SpriteAttacher>();
			// "Haya" and "Wyatt" get their own AvatarInfo subclasses, and any other name gets
			// ArthurAvatarInfo. The cast on the middle branch gives the nested conditional a
			// common type.
			AvatarInfo info = name == "Haya" ? avatar.AddComponent<HayaAvatarInfo>() : name == "Wyatt" ? (AvatarInfo)avatar.AddComponent<WyattAvatarInfo>() : avatar.AddComponent<ArthurAvatarInfo>();
			GameObject arm = Part("HookArm", avatar);
			arm.transform.localPosition = new Vector3(0.1f, 0.2f, 0f);
			arm.AddComponent<SkeletonUtilityBone>();
			// Enum.Parse is case-sensitive and throws on a name that isn't a PlaylistType member.
			// A name the line above would accept as Arthur can still fail here.
			info.playListType = (PlaylistType)Enum.Parse(typeof(PlaylistType), name);
			info.hookArm = arm.transform;
			// Both places are children of the arm, so they follow its rotation.
			info.projectilePlace = Part("ProjectilePlace", arm).transform;
			info.ropePlace = Part("RopePlace", arm).transform;
			info.projectilePrefab = Engine.Prefab("Hook");
			info.lethalProjectilePrefab = Engine.Prefab("Lethal hook");
			return avatar;
		}

		// The player prefab: body, controller, animation, damage, skills, sounds, rope and aim line.
		static Player PlayerPrefab()
		{
			GameObject go = Engine.Prefab("Player");
			go.layer = Layer(PhysicalLayers.PLAYER);
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			// Each layer index becomes one bit, and OR joins them. Movement collides with solid,
			// fragile and slide layers, while obstacle checks and the rope below use only the
			// solid layer.
			go.AddComponent<MovementController2D>().collisionMask = 1 << Layer(PhysicalLayers.SOLID) | 1 << Layer(PhysicalLayers.FRAGILE) | 1 << Layer(PhysicalLayers.SLIDE);
			CustomPlatformerBody body = go.AddComponent<CustomPlatformerBody>();
			body.gravityScale = 1f;
			body.slopeSpeedFactor = 1f;
			body.upwardDampingOffset = 1f;
			body.downwardDampingOffset = 1f;
			body.upwardLerpValue = 0.1f;
			body.downwardLerpValue = 0.1f;
			body.upwardSpeedLimit = 1f;
			body.downwardSpeedLimit = 6f;
			go.AddComponent<AvatarAnimationManager>();
			go.AddComponent<DamageListener>();
			Player player = go.AddComponent<Player>();
			player.obstacleLayers = 1 << Layer(PhysicalLayers.SOLID);
			player.armRange = 2.8f;
			player.minRopeLength = 1f;
			player.ropeExtends = 4f;
			player.maxRopeLength = 6f;
			player.ropeObstacleLayers = 1 << Layer(PhysicalLayers.SOLID);
			player.hangTimeLimit = 3f;
			player.recalculationSpeed = 0.05f; // a recalculation step is a swing frame: swingSpeed 3 × 1/60 s
			player.fallTimeLimit = 3f;
			player.avatarPlacePoint = Part("AvatarPlace", go).transform;
			// The root manager has no playlists of its own, so it gets no AudioSource; only its
			// five children play clips.
			player.sound = Sounds(go, new PlaylistType[0], typeof(LegsSounds), typeof(ArmsSounds), typeof(BodySounds), typeof(VoiceSounds), typeof(WeaponSounds));

			GameObject skills = Part("Skills", go);
			SkillsManager skillsManager = skills.AddComponent<SkillsManager>();
			skillsManager.defaultSkill = skills.AddComponent<EmptySkill>();
			var permanent = new List<PermanentSkill>();
			// Each permanent skill gets its own child with a trigger 0.7 × 1.1, a tenth of a unit
			// wider and taller than the player's 0.6 × 1 body.
			foreach (Type type in new[] { typeof(BlockLanding), typeof(BlockGetTouch), typeof(MovingBlockGetTouch), typeof(BombGetTouch),
				typeof(HypnosisListener), typeof(QuickSandGetTouch), typeof(BlockWreck), typeof(BlockDestroyer), typeof(BlockCollapser), typeof(SlideGetTouch) })
			{
				GameObject skillObject = Part(type.Name, skills);
				BoxCollider2D trigger = skillObject.AddComponent<BoxCollider2D>();
				trigger.isTrigger = true;
				trigger.size = new Vector2(0.7f, 1.1f);
				// AddComponent(Type) returns a Component, and the cast throws for a type that
				// isn't a PermanentSkill.
				permanent.Add((PermanentSkill)skillObject.AddComponent(type));
			}
			skillsManager.permanentSkills = permanent.ToArray();
			// This must follow the loop that adds MovingBlockGetTouch. Only that skill gets a
			// layer mask.
			skills.GetComponentInChildren<MovingBlockGetTouch>().availableLayers = 1 << Layer(PhysicalLayers.SOLID);
			skillsManager.instantSkills = new InstantSkill[0];
			skillsManager.permanentSkillsGetters = new SkillGetter[0];
			player.skillsManager = skillsManager;

			GameObject rope = Part("Rope", go);
			player.line = rope.AddComponent<LineRenderer>();
			player.lineBehaviour = rope.AddComponent<LineBehaviour>();
			player.lineBehaviour.contactLayers = 1 << Layer(PhysicalLayers.SOLID);
			// The rope gets its own SoundManager and AudioSource with a single Destroy playlist.
			player.lineBehaviour.sound = Sounds(rope, new[] { PlaylistType.Destroy });
			GameObject aim = Part("AimLine", go);
			aim.AddComponent<LineRenderer>();
			player.aimLine = aim.AddComponent<LineRendererDottedLine>();
			player.effects = go.AddComponent<CustomPrefabCollection>();
			player.effects.collection = new List<PrefabItemInfo> { new PrefabItemInfo { type = CustomItemType.DeathEffect, item = DeathEffect() } };
			return player;
		}

		// A solid block: a box whose top edge is the spawn point's height.
		static GameObject Block(string name, float width)
		{
			// Offset -0.5 with height 1 puts the box from y - 1 to y, so the top edge is at the
			// spawn point. A width-1 block at x 2.5 covers 2 to 3.
			GameObject go = Engine.Prefab(name);
			go.layer = Layer(PhysicalLayers.SOLID);
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, 1f);
			box.offset = new Vector2(0f, -0.5f);
			return go;
		}

		static GameObject StartPlatformPrefab()
		{
			// Four wide around the start point at x 0, so it spans -2 to 2. FillLevel's first
			// ground starts at 2, leaving a two-unit gap.
			GameObject go = Block("Start platform", 4f);
			go.AddComponent<Animator>();
			Engine.AnimatorState(go.GetComponent<Animator>(), "Available", 0.5f);
			StartingPlatformBehaviour start = go.AddComponent<StartingPlatformBehaviour>();
			start.animationManager = go.AddComponent<StartingPlatformAnimationManager>();
			return go;
		}

		static GameObject CoinPrefab()
		{
			GameObject go = Pickup<CoinBehaviour>("Coin");
			Engine.AnimatorState(go.AddComponent<Animator>(), "Spin", 1f);
			return go;
		}

		// An anchor to swing on: a circle on the Anchor layer, kinematic until unhooked.
		static GameObject AnchorPrefab<T>(string name) where T : AnchorBehaviour
		{
			GameObject go = Engine.Prefab(name);
			go.layer = Layer(PhysicalLayers.ANCHOR);
			Add<CircleCollider2D>(go, c => c.radius = 0.3f);
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			// Each anchor prefab gets its own "Attach area" particle prefab.
			Add<T>(go, a => a.attachAreaPrefab = Engine.Prefab("Attach area").AddComponent<ParticleSystem>());
			return go;
		}

		// The level layouts: a start platform, platforms with a gap, coins, the complete gate.
		static void FillLevel(GameObject level, int index)
		{
			// A minimal bundle: only levels, levelsFresh and part are set. Point and Ground work
			// on it, but Spawner, Pool and Spawnable would hit null fields.
			var parts = new GameSceneParts { levels = new[] { level }, levelsFresh = true, part = Part };
			parts.Point<SpawnPoint>(0, "Character", CustomItemType.Character, 0f, 0.5f);
			parts.Point<PlatformSpawnPoint>(0, "Start", CustomItemType.Platform, 0f, 0f, p => p.platformType = CustomItemType.StartingPlatform);
			// Each centre becomes ground from x - 3 to x + 3. Level 0: 2–8, 8–14, 16–22, 22–28,
			// 36–42, 42–48, which leaves gaps of 2 (14–16) and 8 (28–36) units. Other levels: 2–8,
			// 10–16, 18–24, 26–32, each followed by a two-unit gap.
			float[] platforms = index == 0 ? new[] { 5f, 11f, 19f, 25f, 39f, 45f } : new[] { 5f, 13f, 21f, 29f };
			foreach (float x in platforms)
				parts.Ground(level, x - 3f, x + 3f);
			// Coins at x 4, 6, 8, 10 and 12, half a unit above the ground's top.
			for (int i = 0; i < 5; i++)
				parts.Point<SpawnPoint>(0, "Coin", CustomItemType.Coin, 4f + 2f * i, 0.5f);
			// Only level 0 has the eight-unit gap, and its anchor at (31, 4) hangs over it.
			if (index == 0)
				parts.Point<AnchorSpawnPoint>(0, "Anchor", CustomItemType.SwingAnchor, 31f, 4f, p =>
				{
					p.subtype = CustomItemType.SwingAnchor;
					Add<IAAnchorHint>(p.gameObject, h => { h.minAttachAngle = 50f; h.maxAttachAngle = 70f; h.detachAngle = 60f; });
				});
			// The gate sits two units past the last platform centre: x 47 in level 0, x 31
			// elsewhere. Its 1 × 4 trigger is centred at y 1.
			float gateX = platforms[platforms.Length - 1] + 2f;
			GameObject gate = Part("CompleteGate", level);
			gate.transform.position = new Vector3(gateX, 1f, 0f);
			Add<BoxCollider2D>(gate, b => { b.isTrigger = true; b.size = new Vector2(1f, 4f); });
			gate.AddComponent<CompleteGate>();
		}

		// A level of world 1: the character's point and the start platform at 0, the complete gate (its builder places it).
		static void StartLevel(GameObject level)
		{
			// Uses the GameObject overload, so no levels array is needed. The gate is left where
			// Part puts it.
			var parts = new GameSceneParts { levelsFresh = true, part = Part };
			parts.Point<SpawnPoint>(level, "Character", CustomItemType.Character, 0f, 0.5f);
			parts.Point<PlatformSpawnPoint>(level, "Start", CustomItemType.Platform, 0f, 0f, p => p.platformType = CustomItemType.StartingPlatform);
			GameObject gate = Part("CompleteGate", level);
			Add<BoxCollider2D>(gate, b => { b.isTrigger = true; b.size = new Vector2(1f, 4f); });
			gate.AddComponent<CompleteGate>();
		}

		// Scene 2: the game.
		static void BuildGame()
		{
			// Reads worlds[0] and worlds[1], so GameRoot.Level must hold at least two worlds.
			WorldInfo world = GameRoot.Level.worlds[0];
			var levels = new GameObject[world.levels.Count];
			bool fresh = false;
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i] = world.levels[i].levelPrefab;
				// A prefab with any child counts as done and is kept as is. Only world 0's fills
				// set fresh, so levelsFresh tracks world 0 alone, even for the hooks' points in
				// iceLevels.
				if (levels[i].transform.childCount == 0)
				{
					FillLevel(levels[i], i);
					fresh = true;
				}
			}
			List<LevelInfo> iceWorld = GameRoot.Level.worlds[1].levels;
			var iceLevels = new GameObject[iceWorld.Count];
			for (int i = 0; i < iceLevels.Length; i++)
			{
				iceLevels[i] = iceWorld[i].levelPrefab;
				if (iceLevels[i].transform.childCount == 0)
					StartLevel(iceLevels[i]);
			}

			GameObject cameraObject = Obj("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.position = new Vector3(0f, 0f, -10f);
			Add<Camera>(cameraObject);
			CameraBehaviour cameraBehaviour = Add<CameraBehaviour>(cameraObject, c =>
			{
				// With ignoreY set, the y in this offset may be unused; the z of -10 matches the
				// camera's starting depth.
				c.offset = new Vector3(4f, 1f, -10f);
				c.ignoreY = true;
				c.audioListenerFollower = Add<TransformFollower>(Obj("AudioListener", cameraObject));
			});

			GameObject gameObject = Obj("Game");
			GameObject uiObject = Obj("GameUI", gameObject);
			GameUI ui = Add<GameUI>(uiObject);
			var screens = new List<ToggleObject>();
			// The order fixes the indexes used below: screens[0] is Game and screens[4] is
			// Dashboard.
			foreach (ToggleUIObjects type in new[] { ToggleUIObjects.Game, ToggleUIObjects.GameScreenNoUI, ToggleUIObjects.Pause, ToggleUIObjects.Loading,
				ToggleUIObjects.Dashboard, ToggleUIObjects.GameOver, ToggleUIObjects.GameOverRevive })
				screens.Add(Screen(type, uiObject));
			ui.Screens = screens.ToArray();
			GameObject gameScreenObject = screens[0].stateOn;
			ui.gameScreen = Add<GameScreenUI>(gameScreenObject, g => g.Screens = new[]
			{
				Screen(ToggleUIObjects.PowerupSelectScreen, gameScreenObject),
				Screen(ToggleUIObjects.PowerUpsList, gameScreenObject),
			});
			// Index 0 is PowerupSelectScreen, from the order in the array just above.
			GameObject powerSelectObject = ui.gameScreen.Screens[0].stateOn;
			ui.powerUpSelection = Add<PowerScreenUpUI>(powerSelectObject, p =>
			{
				p.powerUpsButtons = new List<PowerUpSelectButton>();
				p.groupParent = Obj("PowerUpButtons", powerSelectObject);
			});
			ui.botToggle = Add<ToggleButton>(Obj("BotIndicator", gameScreenObject), t => t.stateOn = Obj("BotOn", t.gameObject, false));
			Label("BotLabel", ui.botToggle.stateOn, "Bot");
			ui.levelTitle = Label("LevelTitle", gameScreenObject);
			ui.dashboard = Add<DashboardUI>(screens[4].stateOn);

			GameObject poolsObject = Obj("Pools", gameObject);
			GameObject junglePools = Obj("Jungle pools", poolsObject);
			GameObject spawnersObject = Obj("Spawners", gameObject);
			GameObject spawnablesObject = Obj("Spawnables", gameObject);
			// One collection serves both worlds. The two entries point to the same object, so
			// anything the hooks add through Spawnable appears in jungle and ice alike.
			CustomCollection spawnables = Add<CustomCollection>(spawnablesObject, c => c.collection = new List<CustomItemInfo>());
			CustomCollection allSpawnables = Add<CustomCollection>(gameObject, c => c.collection = new List<CustomItemInfo>
			{
				new CustomItemInfo { type = CustomItemType.JungleWorld, item = spawnables },
				new CustomItemInfo { type = CustomItemType.IceWorld, item = spawnables },
			});

			GameObject background = Obj("Jungle background", gameObject);
			Add<BackgroundManager>(background, b => b.layers = BackgroundLayers("Jungle"));
			GameObject iceBackground = Obj("Ice background", gameObject);
			Add<BackgroundManager>(iceBackground, b => b.layers = BackgroundLayers("Ice"));
			GameObject icePools = Obj("Ice pools", poolsObject, false);

			GameManager manager = Add<GameManager>(gameObject, m =>
			{
				m.stateType = StateEnum.GameState;
				m.ui = ui;
				// The player prefab is built once per scene build and given to the manager.
				m.playerPrefab = PlayerPrefab();
				m.spawnPoint = Obj("DefaultSpawn", gameObject).transform;
				m.spawnableCollection = allSpawnables;
				m.spawnManagersCollection = Add<CustomPrefabCollection>(spawnersObject, c => c.collection = new List<PrefabItemInfo>());
				// This collection component sits on the jungle background object and lists both
				// backgrounds, including its own object.
				m.backgroundsCollection = Add<CustomPrefabCollection>(background, c => c.collection = new List<PrefabItemInfo>
				{
					new PrefabItemInfo { type = CustomItemType.JungleWorld, item = background },
					new PrefabItemInfo { type = CustomItemType.IceWorld, item = iceBackground },
				});
				m.poolsCollection = Add<CustomPrefabCollection>(poolsObject, c => c.collection = new List<PrefabItemInfo>
				{
					new PrefabItemInfo { type = CustomItemType.JungleWorld, item = junglePools },
					new PrefabItemInfo { type = CustomItemType.IceWorld, item = icePools },
				});
				m.tutorialManager = Add<Tutorialmanager>(Obj("Tutorial", gameObject), t => t.tutorialLevels = new TutorialLevelInfo[0]);
				m.gridHUD = Add<GridHUD>(Obj("GridHUD", gameObject));
				m.powerUpManager = Add<PowerUpManager>(Obj("PowerUpManager", gameObject), p => p.powerUpSlots = new List<PowerUpSlot>());
				m.gameCamera = cameraBehaviour;
			});
			Add<KeyboardController>(Obj("KeyboardController", gameObject));
			DamageManager damageManager = Add<DamageManager>(Obj("DamageManager", gameObject), d => d.damagesList = new List<DamageInfo>());

			// pools is the jungle pools object, so every pool made through the bundle lands there;
			// the ice copies are made after the hooks.
			var parts = new GameSceneParts
			{
				gameManager = manager, ui = ui, camera = cameraBehaviour, damageManager = damageManager, root = gameObject, levels = levels, iceLevels = iceLevels, levelsFresh = fresh,
				spawnables = spawnables, spawnManagers = manager.spawnManagersCollection, pools = junglePools, spawnersRoot = spawnersObject,
				prefab = Engine.Prefab, part = Part, pending = _pending,
			};
			// The four shared pools exist before any hook, so hooks asking for them by name get
			// these objects back.
			foreach (string pool in new[] { PoolName.VISUAL_EFFECTS, PoolName.PROJECTILES, PoolName.NPC, Prefs.POOL_BACKGROUNDS })
				parts.Pool(pool);
			// These subtypes match the platformType values that FillLevel and Ground give their
			// spawn points.
			parts.Spawnable(CustomItemType.Platform, CustomItemType.StartingPlatform, StartPlatformPrefab());
			parts.Spawnable(CustomItemType.Platform, CustomItemType.Platfrom_Top, Block("Platform", 1f));
			parts.Spawner<PlatformsManager>(CustomItemType.Platform, Prefs.POOL_PLATFORMS, s => { s.spawnOffsetX = 4f; s.despawnOffsetX = 4f; s.despawnOffsetY = 4f; });
			parts.Spawnable(CustomItemType.Coin, CustomItemType.Coin, CoinPrefab());
			parts.Spawner<CoinManager>(CustomItemType.Coin, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });
			parts.Spawnable(CustomItemType.SwingAnchor, CustomItemType.SwingAnchor, AnchorPrefab<AnchorBehaviour>("Swing anchor"));
			// Unlike the two spawners above, this one uses a literal pool name instead of a
			// constant.
			parts.Spawner<SwingAnchorManager>(CustomItemType.SwingAnchor, "Anchors", s => { s.spawnOffsetX = 2f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });

			GameHazards(parts);
			GamePowerUps(parts);
			GameTutorial(parts);
			GameTraps(parts);
			GameProjectiles(parts);
			GameNPCs(parts);
			GameAnchors(parts);
			GamePlatforms(parts);
			GameWindAndSlides(parts);
			GamePickups(parts); // last: world 0's spawnables copy the list as the others left it

			// World 1's pools: the same pools, saved inactive; PrebuildState switches them on in its levels, and they register then.
			for (int i = 0; i < junglePools.transform.childCount; i++)
				Add<SpawnPool>(Obj(junglePools.transform.GetChild(i).name, icePools), pool => pool.poolName = pool.name);
			Show();
		}
	}
}
