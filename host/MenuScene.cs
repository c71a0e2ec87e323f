/*
 * Builds the menu scene in code. BuildMenu creates the MenuManager, its camera and a UIManager
 * with nine screens, keeping a map from screen type to each screen's object so every builder can
 * find its own. Helpers then fill the world select, level select, settings, kennel, power-up list
 * and trophy room, wiring buttons to MenuManager methods. Prefab helpers build the button and
 * list-item templates that the UI scripts receive as fields. The slider is set on the manager
 * before BuildKennel, which copies menu.slider.
 */
using System.Collections.Generic;
using DataTransfer;
using PathologicalGames;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	public static partial class Scenes
	{
		// The trophy room's objects, composed in MenuScene.Trophies.cs on the TrophyScreen screen.
		static partial void MenuTrophyRoom(MenuManager menu, GameObject trophyScreen);

		// The characters of the kennel's profile buttons (the GrowAssets avatars).
		static readonly string[,] ProfileCharacters = { { "vg_02", "Arthur" }, { "vg_03", "Haya" }, { "vg_04", "Wyatt" } };

		// Scene 1: the menu: MenuManager, its screens and the objects their scripts look up or the inspector wires.
		static void BuildMenu()
		{
			GameObject menuObject = Obj("Menu");
			MenuManager menu = Add<MenuManager>(menuObject, m => m.stateType = StateEnum.MenuState);
			GameObject cameraObject = Obj("MenuCamera", menuObject);
			cameraObject.tag = "MainCamera";
			Camera camera = Add<Camera>(cameraObject);

			UIManager ui = Add<UIManager>(Obj("MenuUI", menuObject));
			var screenList = new List<ToggleObject>();
			var screens = new Dictionary<ToggleUIObjects, GameObject>();
			// Each type maps to its screen's object; a repeated type would overwrite the earlier
			// entry.
			foreach (ToggleUIObjects type in new[] { ToggleUIObjects.Start, ToggleUIObjects.WorldSelect, ToggleUIObjects.LevelSelect,
				ToggleUIObjects.Loading, ToggleUIObjects.Settings, ToggleUIObjects.Kennel, ToggleUIObjects.CharacterProfile,
				ToggleUIObjects.PowerUpsList, ToggleUIObjects.TrophyScreen })
			{
				ToggleObject screen = Screen(type, ui.gameObject);
				screenList.Add(screen);
				screens[type] = screen.stateOn;
			}
			ui.Screens = screenList.ToArray();
			menu.ui = ui;

			// The slide-out panel, with a way home from any screen.
			GameObject sliderObject = Obj("Slider", menuObject);
			GameObject sliderPanel = Obj("SliderPanel", sliderObject, false);
			// menu.slider is assigned only when Add returns, so the buttons below that bind its
			// SimpleSwitch come after.
			menu.slider = Add<GlobalSliderUI>(sliderObject, s =>
			{
				s.sliderToggle = Add<ToggleButton>(Obj("SliderToggle", sliderObject), t => { t.toggled = true; t.stateOff = sliderPanel; });
				s.backgroundTween = Add<TweenWidth>(Obj("SliderBackground", sliderObject));
			});
			Button("MenuButton", sliderObject, menu.slider.SimpleSwitch);
			Button("HomeButton", sliderPanel, menu.GoMainMenu);

			GameObject start = screens[ToggleUIObjects.Start];
			Label("Title", start, "Main menu");
			Add<FieldUpdater>(Label("Wallet", start).gameObject);
			Button("PlayButton", start, menu.OnPlayButton);
			Button("SettingsButton", start, menu.GoSettings);
			Button("KennelButton", start, menu.GoKennel);
			Button("PowerUpsButton", start, menu.GoPowerUpList);
			Button("TrophyButton", start, menu.GoTrophyRoom);

			BuildWorldSelect(menu, screens[ToggleUIObjects.WorldSelect]);
			BuildLevelSelect(menu, screens[ToggleUIObjects.LevelSelect], camera);
			Label("LoadingLabel", screens[ToggleUIObjects.Loading], "Loading");
			BuildSettings(menu, menuObject, screens[ToggleUIObjects.Settings]);
			// Must follow the slider setup, since the kennel copies menu.slider.
			BuildKennel(menu, screens[ToggleUIObjects.Kennel]);

			GameObject powerUps = screens[ToggleUIObjects.PowerUpsList];
			menu.powerUpListUI = ScrollList<ScrollListUI>("PowerUpList", powerUps, PowerUpItemPrefab("PowerUpItem"));
			Button("BackButton", powerUps, menu.ToggleBackScreen);

			GameObject trophies = screens[ToggleUIObjects.TrophyScreen];
			Button("BackButton", trophies, menu.ToggleBackScreen);
			// Gets the screen object after its back button exists, so the trophy room's objects
			// are added next to it.
			MenuTrophyRoom(menu, trophies);
			// the pool of the power-up choice's effect
			Add<SpawnPool>(Obj(PoolName.VISUAL_EFFECTS, menuObject));
			Show();
		}

		static void BuildWorldSelect(MenuManager menu, GameObject screen)
		{
			// The grid is made inside the lambda, so worldUI.grid is set before the loop uses it.
			WorldUI worldUI = Add<WorldUI>(screen, w => w.grid = Add<UIGrid>(Obj("WorldGrid", screen)));
			worldUI.worldButtons = new List<GameObject>();
			foreach (string name in new[] { "WorldButton", "IceWorldButton" })
			{
				GameObject button = Button(name, worldUI.grid.gameObject);
				Add<BoxCollider>(button);
				// A fresh local each pass, taken before the button is added: the buttons get 0 and
				// 1. Each lambda keeps its own value.
				int index = worldUI.worldButtons.Count;
				Add<WorldButton>(button, w => { w.index = index; w.label = Label("WorldName", button); });
				worldUI.worldButtons.Add(button);
			}
			Button("BackButton", screen, menu.GoMainMenu);
		}

		// The level map and, on the same screen, the level settings (character, power-ups, start).
		static void BuildLevelSelect(MenuManager menu, GameObject screen, Camera camera)
		{
			// Map and settings share one screen; LevelsUI switches between them through its two
			// ToggleObjects.
			GameObject map = Obj("LevelMap", screen, false);
			GameObject settings = Obj("LevelSettings", screen, false);
			GameObject scroll = Obj("LevelScroll", map);
			menu.levelUI = Add<LevelsUI>(screen, levels =>
			{
				levels.Screens = new[]
				{
					new ToggleObject { screenType = ToggleUIObjects.LevelSelect, stateOn = map },
					new ToggleObject { screenType = ToggleUIObjects.CharacterSelectScreen, stateOn = settings },
				};
				levels.scrollVeiew = Add<UIScrollView>(scroll);
				Add<UICenterOnChild>(scroll);
				levels.grid = Add<UIGrid>(Obj("LevelGrid", scroll));
				levels.targetCamera = camera;
				levels.buttonPrefab = LevelButtonPrefab();
				// One asset per world, each with a sprite and a background manager of its own
				// under the map.
				levels.levelScreenAssetList = new List<LevelScreenAsset>
				{
					new LevelScreenAsset
					{
						worldType = CustomItemType.JungleWorld,
						sprites = new List<UISprite> { Add<UISprite>(Obj("JungleLevelSprite", map, false), s => s.spriteName = "jungle_level") },
						backgroundManager = Add<BackgroundManager>(Obj("JungleBackground", map, false), b => b.layers = BackgroundLayers("Jungle", b.gameObject)),
					},
					new LevelScreenAsset
					{
						worldType = CustomItemType.IceWorld,
						sprites = new List<UISprite> { Add<UISprite>(Obj("IceLevelSprite", map, false), s => s.spriteName = "ice_level") },
						backgroundManager = Add<BackgroundManager>(Obj("IceBackground", map, false), b => b.layers = BackgroundLayers("Ice", b.gameObject)),
					},
				};
			});
			// This back button gets a WorldResetButton component instead of a MenuManager
			// callback.
			Add<WorldResetButton>(Button("BackButton", map));

			menu.levelInfoUI = Add<LevelInfoUI>(settings, info =>
			{
				info.levelTitle = Label("LevelTitle", settings);
				Add<FieldUpdater>(Label("Wallet", settings).gameObject);
				GameObject dashboard = Obj("LevelBadges", settings);
				// Badges receives the four badge objects, and the lambda stores them on the
				// dashboard's fields.
				info.dashboard = Badges(Add<DashboardUI>(dashboard, d => d.bonusGroup = Obj("BonusGroup", dashboard, false)), dashboard,
					(d, coins, rare, powerup, revive) => { d.coins = coins; d.rare = rare; d.powerup = powerup; d.revive = revive; });
				GameObject powerUps = Obj("PowerUps", settings);
				info.powerUps = Add<PowerScreenUpUI>(powerUps, p =>
				{
					p.groupParent = powerUps;
					p.powerUpsButtons = new List<PowerUpSelectButton>();
					// Must come after groupParent and the button list are set, since
					// PowerUpButtons reads the one and fills the other.
					PowerUpButtons(p);
					p.selectVFX = Engine.Prefab("Power select effect");
				});
				GameObject characters = Obj("Characters", settings);
				GameObject characterScroll = Obj("CharacterScroll", characters);
				info.characters = Add<CharacterSelectUI>(characters, c =>
				{
					c.scrollView = Add<UIScrollView>(characterScroll);
					Add<UICenterOnChild>(characterScroll);
					c.grid = Add<UIGrid>(Obj("CharacterGrid", characterScroll));
					c.worldButtons = new List<GameObject>();
					c.buttonPrefab = CharacterButtonPrefab();
					c.selectedCharacterLabel = Label("SelectedCharacter", characters);
					c.xAxisRange = 100f;
				});
				// the chosen power-up flies to the character
				info.powerUps.groupTarget = characters.transform;
			});
			Button("StartLevelButton", settings, menu.GameStart);
			Button("BackButton", settings, menu.GoLevelSelect);
		}

		static void BuildSettings(MenuManager menu, GameObject menuObject, GameObject screen)
		{
			// The controller lives on the menu object, while its two toggles sit on the settings
			// screen.
			Add<SettingsController>(menuObject, s =>
			{
				s.soundToggle = SettingToggle("Sound", screen);
				s.hintsToggle = SettingToggle("Hints", screen);
			});
			GameObject radius = Obj("RadiusButton", screen);
			Add<UnityEngine.UI.Toggle>(radius);
			Add<RadiusToggleBehaviour>(radius);
			Add<ClearProgressButton>(Button("ClearProgressButton", screen));
			Add<GoodRefillButton>(Button("RefillButton", screen), r => { r.goodId = "vg_pw_01"; r.amount = 5; });
			Button("BackButton", screen, menu.ToggleBackScreen);
		}

		static void BuildKennel(MenuManager menu, GameObject screen)
		{
			GameObject list = Obj("CharactersList", screen, false);
			GameObject profile = Obj("Profile", screen, false);
			KennelUI kennel = Add<KennelUI>(screen, k =>
			{
				k.Screens = new[]
				{
					new ToggleObject { screenType = ToggleUIObjects.CharactersList, stateOn = list },
					new ToggleObject { screenType = ToggleUIObjects.CharacterProfile, stateOn = profile },
				};
				k.grid = Add<UIGrid>(Obj("ProfileGrid", list));
				// Shares the single slider built in BuildMenu, so BuildKennel must run after it.
				k.slider = menu.slider;
				k.traitsUI = ScrollList<TraitsUIList>("Traits", profile, PowerUpItemPrefab("TraitItem"));
				k.skinsUI = ScrollList<SkinsUIList>("Skins", profile, SkinItemPrefab());
				k.background = Add<UITexture>(Obj("Background", profile));
			});
			// GetLength(0) counts the rows, one per character: three buttons.
			for (int i = 0; i < ProfileCharacters.GetLength(0); i++)
			{
				// Buttons are named from the second column, for example "ArthurButton". Every one
				// calls OnFakeSelectProfile.
				GameObject button = Button(ProfileCharacters[i, 1] + "Button", kennel.grid.gameObject, kennel.OnFakeSelectProfile);
				// Declared inside the loop, so each lambda captures this row's values even if it
				// runs later.
				string id = ProfileCharacters[i, 0], name = ProfileCharacters[i, 1];
				Add<ProfileButton>(button, p =>
				{
					p.id = id;
					p.nameLabel = Label("Name", button, name);
					p.icon = Add<UITexture>(Obj("Icon", button));
				});
			}
			Button("BackButton", list, menu.GoMainMenu);
			Button("BackButton", profile, menu.GoKennel);
			menu.kennelUI = kennel;
		}

		/// <summary>
		/// Makes a container holding a scroll view and a description window, and gives the list
		/// script both along with the item template.
		/// </summary>
		static T ScrollList<T>(string name, GameObject parent, ItemButton item) where T : ScrollListUI
		{
			GameObject go = Obj(name, parent);
			GameObject scroll = Obj(name + "Scroll", go);
			GameObject window = Obj(name + "Description", go, false);
			return Add<T>(go, l =>
			{
				l.powerupItem = item;
				l.scrollView = Add<UIScrollView>(scroll);
				l.grid = Add<UIGrid>(Obj(name + "Grid", scroll));
				l.descriptionWindow = window.transform;
				l.descriptionLabel = Label("Description", window);
			});
		}

		/// <summary>
		/// The on and off objects are labels reading, for example, "Sound: on" and "Sound: off".
		/// </summary>
		static ToggleButton SettingToggle(string name, GameObject parent)
		{
			GameObject go = Button(name + "Button", parent);
			return Add<ToggleButton>(go, t =>
			{
				t.stateOn = Label(name + "On", go, name + ": on").gameObject;
				t.stateOff = Label(name + "Off", go, name + ": off").gameObject;
			});
		}

		// The power-up choice's buttons (level settings, level start) in ui.groupParent, joined as the inspector joins
		// them: a click to ButtonClick, the end of the fly tween to OnButtonFlyOnPlace.
		static void PowerUpButtons(PowerScreenUpUI ui)
		{
			foreach (PowerUpSelectButton button in new[]
			{
				PowerUpButton("TreasureHunter", GrowAssets.TREASURE_HUNTER_GOOD.ID, DataType.TreasureHunterActivate, ui.groupParent),
				PowerUpButton("UnbreakableFocus", GrowAssets.UNBREAKABLE_FOCUS_GOOD.ID, DataType.UnbreeakableFocusActivate, ui.groupParent),
				PowerUpButton("TrapDestruction", GrowAssets.TRAP_DESTRUCTION_GOOD.ID, DataType.TrapDestructionActivate, ui.groupParent),
			})
			{
				// PowerUpButton added both UIButton and TweenTransform, so these GetComponent
				// calls find them.
				EventDelegate.Add(button.GetComponent<UIButton>().onClick, ui.ButtonClick);
				EventDelegate.Add(button.GetComponent<TweenTransform>().onFinished, ui.OnButtonFlyOnPlace);
				ui.powerUpsButtons.Add(button);
			}
		}

		// A power-up button in its three looks (available with balance, purchasable, unavailable).
		static PowerUpSelectButton PowerUpButton(string name, string id, DataType type, GameObject parent)
		{
			// Sprite, button, collider and tweens are added before PowerUpSelectButton, so all of
			// them exist when its fields are filled.
			GameObject go = Obj(name + "Power", parent);
			Add<UISprite>(go);
			Add<UIButton>(go);
			Add<BoxCollider>(go);
			Add<TweenAlpha>(go);
			Add<TweenTransform>(go);
			Add<TweenScale>(go);
			return Add<PowerUpSelectButton>(go, b =>
			{
				b.id = id;
				b.powerUpType = type;
				// Three looks with distinct sprites; the purchasable look is tinted yellow and the
				// unavailable one gray.
				b.availableSprite = Add<UISprite>(Obj(name + "AvailableLook", go, false), s => s.spriteName = "power_available");
				b.purchasableSprite = Add<UISprite>(Obj(name + "PurchasableLook", go, false), s => { s.spriteName = "power_purchasable"; s.color = Color.yellow; });
				b.unavailableSprite = Add<UISprite>(Obj(name + "UnavailableLook", go, false), s => { s.spriteName = "power_unavailable"; s.color = Color.gray; });
				b.balanceGroup = Obj(name + "BalanceGroup", go);
				b.balanceLabel = Label(name + "Balance", b.balanceGroup);
				b.purchaseGroup = Obj(name + "PurchaseGroup", go);
				Label(name + "Buy", b.purchaseGroup, "Buy");
				b.unavailableGroup = Obj(name + "UnavailableGroup", go);
				Label(name + "Unavailable", b.unavailableGroup, "Unavailable");
			});
		}

		static GameObject LevelButtonPrefab()
		{
			GameObject prefab = Engine.Prefab("LevelButton");
			Add<UIButton>(prefab);
			Add<BoxCollider>(prefab);
			Add<SelectLevelButton>(prefab, b =>
			{
				// The main view is a sprite on the prefab root itself, not on a child.
				b.mainView = Add<UISprite>(prefab);
				b.label = Label("LevelName", prefab);
				b.comingSoon = Label("ComingSoon", prefab, "Coming soon");
				GameObject icons = Obj("Badges", prefab);
				b.iconsGroup = icons.transform;
				// The fourth badge (revive) becomes the button's checkpoint field.
				Badges(b, icons, (button, coins, rare, powerup, revive) =>
				{
					button.coins = coins.transform;
					button.rare = rare.transform;
					button.powerup = powerup.transform;
					button.checkpoint = revive.transform;
				});
			});
			return prefab;
		}

		static GameObject CharacterButtonPrefab()
		{
			GameObject prefab = Engine.Prefab("CharacterButton");
			Add<UIButton>(prefab);
			Add<BoxCollider>(prefab);
			Add<UIToggle>(prefab);
			Add<UICenterOnClick>(prefab);
			// The picture is a child texture, so it sits under the button's collider and toggle.
			Add<SelectCharacterButton>(prefab, b => b.picture = Add<UITexture>(Obj("Picture", prefab)));
			return prefab;
		}

		// A list entry of the power-up and traits lists: name, icon and price; a click shows its description.
		static PowerUpListItem PowerUpItemPrefab(string name)
		{
			GameObject prefab = Engine.Prefab(name);
			Add<BoxCollider>(prefab);
			PowerUpListItem item = Add<PowerUpListItem>(prefab, i =>
			{
				i.icon = Add<UISprite>(Obj("Icon", prefab));
				i.nameLabel = Label("Name", prefab);
				i.cost = Label("Price", prefab);
			});
			// The UIButton is added after the item exists, so its click can target this prefab's
			// ShowDescription.
			EventDelegate.Add(Add<UIButton>(prefab).onClick, item.ShowDescription);
			return item;
		}

		static SkinButton SkinItemPrefab()
		{
			GameObject prefab = Engine.Prefab("SkinItem");
			Add<UIButton>(prefab);
			Add<BoxCollider>(prefab);
			// The lock overlay and its label are built before the SkinButton, which keeps only the
			// overlay's transform.
			GameObject overlay = Obj("SkinLock", prefab);
			Label("LockLabel", overlay, "Locked: invite a friend");
			return Add<SkinButton>(prefab, s =>
			{
				s.mainPicture = Add<UITexture>(Obj("Picture", prefab));
				s.title = Label("SkinName", prefab);
				s.overlay = overlay.transform;
			});
		}
	}
}
