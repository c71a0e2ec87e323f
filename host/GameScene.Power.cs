/*
 * Builds scene 2's power-up UI and slots. GamePowerUps wires the level-start selection and appends
 * a purchase confirmation screen to the game screen's screens. It then makes one main and two
 * dummy power UIs on the power list screen and fills the power manager's slot list. Slot turns
 * each slot's powers into one toggle screen per skin plus a sound manager. Power packs raw numbers
 * into a PowerUpInfo, deriving single use and the start sound. LethalHook fits the avatar's hook
 * prefab with physics and homing.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// Scene 2's power-ups: the choice at level start (buttons and the purchase confirmation), the power
	// slots (Main with the store's power-ups, Trait and TraitSecondary with the characters' traits) and
	// their in-game buttons.
	public static partial class Scenes
	{
		static partial void GamePowerUps(GameSceneParts parts)
		{
			GameScreenUI gameScreen = parts.ui.gameScreen;
			PowerScreenUpUI selection = parts.ui.powerUpSelection;
			selection.selectVFX = parts.prefab("Power select effect");
			PowerUpButtons(selection);

			// The screens are copied into a list with the confirmation at the end, and the array
			// is reassigned, so existing screens keep their indexes.
			ToggleObject confirmation = Screen(ToggleUIObjects.ConfirmationScreen, gameScreen.gameObject);
			var screens = new List<ToggleObject>(gameScreen.Screens) { confirmation };
			gameScreen.Screens = screens.ToArray();
			// The pop-up lives on the confirmation screen's on-state and must exist before the two
			// buttons below, which call its confirm and decline senders.
			gameScreen.popUp = Add<ConfirmationPopUp>(confirmation.stateOn);
			Label("ConfirmationQuestion", confirmation.stateOn, "Buy this power-up for 100 coins?");
			Button("ConfirmButton", confirmation.stateOn, gameScreen.popUp.SendConfirmEvent);
			Button("DeclineButton", confirmation.stateOn, gameScreen.popUp.SendDeclineEvent);

			// The in-game power buttons sit on the PowerUpsList screen, saved active so that their UIs start hidden.
			GameObject list = gameScreen.Screens[1].stateOn;
			parts.pending.Add(list);
			// Only the main UI gets duration, cooldown and charge labels as children; both trait
			// UIs are DummyPowerUpUI and get none.
			PowerUpUI mainUI = Add<PowerUpUI>(Obj("PowerUpUI", list), ui =>
			{
				ui.durationLabel = Label("PowerDuration", ui.gameObject);
				ui.cooldownLabel = Label("PowerCooldown", ui.gameObject);
				ui.chargeLabel = Label("PowerCharges", ui.gameObject);
			});
			DummyPowerUpUI traitUI = Add<DummyPowerUpUI>(Obj("TraitUI", list));
			DummyPowerUpUI secondaryUI = Add<DummyPowerUpUI>(Obj("SecondaryTraitUI", list));

			var slots = parts.gameManager.powerUpManager.powerUpSlots;
			// Power's arguments are type, store id, skin, duration, charges, cooldown, ratio and
			// the events it listens for. Slot priorities are 1, 0.5 and 0.4 for Main, Trait and
			// TraitSecondary.
			slots.Add(Slot(SlotType.Main, 1f, mainUI, parts,
				Power(DataType.TreasureHunterActivate, GrowAssets.TREASURE_HUNTER_GOOD.ID, ToggleUIObjects.TreasurePower, 5f, 1, 0f, 1f, DataType.PowerActivated),
				Power(DataType.UnbreeakableFocusActivate, GrowAssets.UNBREAKABLE_FOCUS_GOOD.ID, ToggleUIObjects.FocusPower, 3f, 3, 5f, 0.5f, DataType.PowerActivated),
				Power(DataType.TrapDestructionActivate, GrowAssets.TRAP_DESTRUCTION_GOOD.ID, ToggleUIObjects.TrapDestructionPower, 0.5f, 1, 0f, 1f, DataType.PowerActivated),
				Power(DataType.SlowMotionActivate, GrowAssets.SLOW_MOTION_GOOD.ID, ToggleUIObjects.SlowMotionPower, 5f, 1, 0f, 0.5f, DataType.PowerActivated)));
			slots.Add(Slot(SlotType.Trait, 0.5f, traitUI, parts,
				Power(DataType.ExperiencedExplorer, GrowAssets.EXPERIENCED_EXPLORER_GOOD.ID, ToggleUIObjects.ExperiencedExplorerPower, 0f, 1, 0f, 1f, DataType.LevelStart),
				Power(DataType.DogVision, GrowAssets.DOG_VISION_GOOD.ID, ToggleUIObjects.DogVisionPower, 0f, 1, 0f, 1f, DataType.LevelStart),
				Power(DataType.CardMinigameActivate, GrowAssets.CARD_MINIGAME_GOOD.ID, ToggleUIObjects.CardMinigamePower, 0f, 1, 0f, 1f, DataType.LevelStart)));
			slots.Add(Slot(SlotType.TraitSecondary, 0.4f, secondaryUI, parts,
				Power(DataType.StubbornExplorer, GrowAssets.STUBBORN_EXPLORER_GOOD.ID, ToggleUIObjects.StubbornExplorerPower, 0f, 1, 0f, 1f, DataType.PlayerGetHit),
				Power(DataType.TrapShootingActivate, GrowAssets.SOUL_OF_STEEL_GOOD.ID, ToggleUIObjects.TrapShootPower, 0.5f, 1, 7f, 1f, DataType.FoeSeen),
				Power(DataType.TreasureHunterActivate, GrowAssets.CHARM_GOOD.ID, ToggleUIObjects.TreasurePower, 0f, 1, 0f, 0.4f, DataType.LevelStart)));

			// Treasure hunter draws coins in at this speed.
			parts.spawnManagers.GetItem<GameObject>(CustomItemType.Coin).GetComponent<CoinManager>().tendSpeed = 5f;
		}

		// The avatar's lethal hook, trap shooting's homing projectile: it flies at its target and hurts traps and NPCs.
		static GameObject LethalHook(GameObject avatar)
		{
			// Components go onto the prefab referenced by the avatar's AvatarInfo, and the method
			// returns the avatar, not the hook.
			GameObject hook = avatar.GetComponent<AvatarInfo>().lethalProjectilePrefab;
			// The body lets the hook's trigger collider report contacts, and being kinematic keeps
			// gravity and collisions from moving it.
			hook.AddComponent<Rigidbody2D>().isKinematic = true;
			Add<CircleCollider2D>(hook, c => { c.isTrigger = true; c.radius = 0.2f; });
			hook.AddComponent<DamageListener>();
			Add<TargetedProjectileBehaviour>(hook, p =>
			{
				p.speed = 12f;
				// Bit mask with the Trap and NPC layer bits set; layers 9 and 10 would give 512 |
				// 1024 = 1536.
				p.contactLayers = 1 << Layer(PhysicalLayers.TRAP) | 1 << Layer(PhysicalLayers.NPC);
				p.breakEffect = Effect("Hook break effect");
			});
			return avatar;
		}

		// A slot whose UI has a screen (a power button, or a trait icon for the dummy UI) per power's skin.
		static PowerUpSlot Slot(SlotType type, float priority, PowerUpUI ui, GameSceneParts parts, params PowerUpInfo[] powers)
		{
			var screens = new List<ToggleObject>();
			foreach (PowerUpInfo power in powers)
			{
				// The name is the skin plus "Icon" for a dummy UI or "Button" otherwise, so
				// TreasurePower in the Main slot gives TreasurePowerButton. The sprite name is the
				// bare skin.
				GameObject skin = Obj(power.uiSkinType + (ui is DummyPowerUpUI ? "Icon" : "Button"), ui.gameObject, false);
				Add<UISprite>(skin, s => s.spriteName = power.uiSkinType.ToString());
				// Only real power UIs get the clickable parts: a button, a collider for hits, a
				// scale tween, a progress button tagged with the slot type and a balance label for
				// the power type. Trait icons stay passive.
				if (!(ui is DummyPowerUpUI))
				{
					Add<UIButton>(skin);
					Add<BoxCollider>(skin);
					Add<TweenScale>(skin);
					Add<PowerUpProgressButton>(skin, b => { b.vfx = parts.prefab("Power active effect"); b.type = type; });
					Add<PowerUpBalanceLabel>(Label(power.uiSkinType + "Balance", skin).gameObject, l => l.powerType = power.powerUpType);
				}
				screens.Add(new ToggleObject { screenType = power.uiSkinType, stateOn = skin });
			}
			ui.Screens = screens.ToArray();
			// Empty entries are dropped and repeats merged. Main yields TreasureHunter, FocusPower
			// and TrapDestruction, since slow motion has none. Trait yields an empty array, and
			// TraitSecondary only TreasureHunter.
			PlaylistType[] sounds = powers.Select(power => power.playList).Where(list => list != PlaylistType.Empty).Distinct().ToArray();
			SoundManager sound = Sounds(Obj(type + "PowerSounds", parts.gameManager.powerUpManager.gameObject), sounds);
			// The slot keeps its own list built from the params array.
			return new PowerUpSlot { ui = ui, sound = sound, type = type, priority = priority, powerUps = new List<PowerUpInfo>(powers) };
		}

		// The sound each power plays when it starts (the others play none).
		static readonly Dictionary<DataType, PlaylistType> PowerSounds = new Dictionary<DataType, PlaylistType>
		{
			{ DataType.TreasureHunterActivate, PlaylistType.TreasureHunter },
			{ DataType.UnbreeakableFocusActivate, PlaylistType.FocusPower },
			{ DataType.TrapDestructionActivate, PlaylistType.TrapDestruction },
		};

		// A power: duration 0 stays on; with no cooldown it is used once.
		static PowerUpInfo Power(DataType type, string id, ToggleUIObjects skin, float duration, int charges, float cooldown, float ratio, params DataType[] listen)
		{
			// Power(UnbreeakableFocusActivate, …, 3f, 3, 5f, 0.5f, …) has cooldown 5, so singleUse
			// is false and playList is FocusPower. TrapShootingActivate has cooldown 7 but no
			// PowerSounds entry, so it gets Empty.
			return new PowerUpInfo
			{
				powerUpType = type, id = id, uiSkinType = skin, duration = duration, charges = charges, cooldown = cooldown,
				singleUse = cooldown == 0f, powerRatio = ratio, listenEvents = listen,
				playList = PowerSounds.ContainsKey(type) ? PowerSounds[type] : PlaylistType.Empty,
			};
		}
	}
}
