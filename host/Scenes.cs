using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// The scenes, composed in code as Unity's scene and prefab files would hold them, with the plainest
	// data each job needs. Build indices follow StateEnum and Prefs.
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene(0, "Root", BuildRoot);
			Engine.RegisterScene(1, "Menu", BuildMenu);
			Engine.RegisterScene(2, "Game", BuildGame);
			Engine.RegisterScene(3, "Level 3 - Mini game", BuildMiniGame);
			Engine.RegisterScene(4, "Level 4 - Tutorial", BuildTutorial);
		}

		// Scene building: a new object starts inactive, so that its fields are set before Awake and
		// OnEnable, as a loaded scene is; Show activates it when its scene is composed.
		static readonly List<GameObject> _pending = new List<GameObject>();

		static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			if (parent != null)
				go.transform.parent = parent.transform;
			if (active)
				_pending.Add(go);
			return go;
		}

		static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			T component = go.AddComponent<T>();
			if (set != null)
				set(component);
			return component;
		}

		static UILabel Label(string name, GameObject parent, string text = "")
		{
			return Add<UILabel>(Obj(name, parent), label => label.text = text);
		}

		static GameObject Button(string name, GameObject parent, EventDelegate.Callback onClick = null)
		{
			GameObject go = Obj(name, parent);
			UIButton button = Add<UIButton>(go);
			if (onClick != null)
				EventDelegate.Add(button.onClick, onClick);
			return go;
		}

		static ToggleObject Screen(ToggleUIObjects type, GameObject parent)
		{
			return new ToggleObject { screenType = type, stateOn = Obj(type.ToString(), parent, false) };
		}

		static void Show()
		{
			var pending = new List<GameObject>(_pending);
			_pending.Clear();
			pending.Reverse();
			foreach (GameObject go in pending)
				go.SetActive(true);
		}

		// A sound of about a second (the music clip is longer).
		static AudioClip Clip(string name)
		{
			return Engine.NewAudioClip(name, 1f);
		}

		static Playlist Playlist(PlaylistType type, AudioSource output, params string[] tracks)
		{
			var items = new PlayListItem[tracks.Length];
			for (int i = 0; i < tracks.Length; i++)
				items[i] = new PlayListItem { index = i, track = Clip(tracks[i]) };
			return new Playlist { type = type, items = items, output = output };
		}

		// The achievement types, as TrophyList and the trophy room's shelves name them.
		static readonly string[] TrophyNames = { "ThreeHeroes", "ThankYou", "BestFriend", "GoodNose", "AlphaDog", "CleverDog", "HungryDog", "AdventureDog" };

		// Scene 0: GameRoot and its managers.
		static void BuildRoot()
		{
			GameObject rootObject = Obj("GameRoot");

			GameObject systemUIObject = Obj("SystemUI", rootObject);
			SystemUI systemUI = Add<SystemUI>(systemUIObject);
			ToggleObject hintsScreen = Screen(ToggleUIObjects.HintsScreen, systemUIObject);
			ToggleObject trophyScreen = Screen(ToggleUIObjects.NewTrophyScreen, systemUIObject);
			systemUI.Screens = new[] { hintsScreen, trophyScreen };
			systemUI.hintUI = Add<HintScreenUI>(hintsScreen.stateOn, hint =>
			{
				hint.hintLabel = Label("HintLabel", hintsScreen.stateOn);
				hint.background = Add<UISprite>(Obj("HintBackground", hintsScreen.stateOn));
				hint.backgroundTween = Add<TweenHeight>(hint.background.gameObject);
			});
			systemUI.trophySplashUI = Add<TrophySplashUI>(trophyScreen.stateOn, splash =>
				splash.trophyNameLabel = Label("TrophyName", trophyScreen.stateOn));
			Add<SendDataButton>(Button("SplashEndButton", trophyScreen.stateOn), send => send.dataType = DataTransfer.DataType.SplashEnd);

			LevelManager levelManager = Add<LevelManager>(Obj("LevelManager", rootObject));
			levelManager.worlds = new List<WorldInfo> { World("Jungle", CustomItemType.JungleWorld, 0, "Level 1", "Level 2"), World("Ice", CustomItemType.IceWorld, 1, IceLevels) };

			GameObject growObject = Obj("GrowManager", rootObject);
			GrowManager grow = Add<GrowManager>(growObject);
			grow.levelUpManager = levelManager;
			grow.avatarManager = Add<EquipableGoodsManager>(growObject, goods => goods.goods = Characters());

			GameObject musicObject = Obj("MusicManager", rootObject);
			MusicManager music = Add<MusicManager>(musicObject);
			// The music source loops; the music toggle (a uGUI toggle kept across scenes) switches it on and off.
			GameObject musicSource = Obj("Music", musicObject);
			music.musicSource = Add<AudioSource>(musicSource, source => source.loop = true);
			Add<UnityEngine.UI.Toggle>(musicSource);
			Add<MusicToggle>(musicSource);
			music.sfxSource = Add<AudioSource>(Obj("Sfx", musicObject));
			music.music = Engine.NewAudioClip("music", 60f);
			music.playlists = new[]
			{
				Playlist(PlaylistType.MenuTheme, music.musicSource, "menu theme"),
				Playlist(PlaylistType.LevelClearTheme, music.sfxSource, "level clear"),
				Playlist(PlaylistType.CheckpointReached, music.sfxSource, "checkpoint"),
			};

			AchievementsManager achievements = Add<AchievementsManager>(Obj("AchievementsManager", rootObject));
			achievements.trophyList = new TrophyList { list = new List<TrophyListItem>() };
			foreach (string trophy in TrophyNames)
				achievements.trophyList.list.Add(new TrophyListItem { achievement = trophy,
					splashScreenPrefab = Engine.Prefab(trophy + " trophy"), trophyRoomPrefab = Engine.Prefab(trophy + " shelf trophy") });

			HintManager hints = Add<HintManager>(Obj("HintManager", rootObject));
			hints.hints = new HintsList { hints = new List<HintListItem>
			{
				new HintListItem { text = "Tap to jump, hold to throw the rope.", priority = 1, probability = 1f },
				new HintListItem { text = "Collect every coin to earn the coins badge.", priority = 1, probability = 1f },
				new HintListItem { text = "Finish without a power-up to earn a badge.", priority = 1, probability = 0.5f },
			} };
			hints.generalHintChance = 1f;
			hints.ui = systemUI.hintUI;

			// The debug HUD keeps itself across scene loads, as GameRoot does: one FPS label from the start.
			GameObject hud = Obj("DebugHUD");
			hud.AddComponent<UIRoot>();
			Add<DebugHUD>(hud, d => d._output = Label("FPS", hud));

			Add<GameRoot>(rootObject, root =>
			{
				root.uiManager = systemUI;
				root.levelManager = levelManager;
				root.growManager = grow;
				root.musicManager = music;
				root.dataStorage = Add<DataStorage>(Obj("DataStorage", rootObject));
				root.achievementsManager = achievements;
				root.socialManager = Add<SocialManager>(Obj("SocialManager", rootObject));
				root.hintManager = hints;
				root.defaultState = StateEnum.MenuState;
			});
			Show();
		}

		// The names of world 1's levels, one a group of level pieces (GameScene.cs fills them); each is open once the world is.
		public static readonly string[] IceLevels = { "Traps", "Projectiles", "NPCs", "Pickups", "Anchors", "Platforms", "Wind and slides" };

		// A world of the named levels. World 0 is open and so is its first level, each next one after the one before;
		// another world is shut by the completion gate of the world before, and its levels are open once it is.
		static WorldInfo World(string name, CustomItemType type, int index, params string[] levels)
		{
			var world = new WorldInfo
			{
				name = name,
				type = type,
				index = index,
				unlocked = index == 0,
				enabled = true,
				levels = new List<LevelInfo>(),
				playlist = Playlist(PlaylistType.WorldTheme, null, name.ToLowerInvariant() + " theme"),
			};
			for (int i = 0; i < levels.Length; i++)
				world.levels.Add(new LevelInfo { index = i, unlocked = i == 0 || index > 0, levelPrefab = Engine.Prefab(levels[i]) });
			return world;
		}

		// The three characters of GrowAssets.
		static List<CharacterGoodsInfo> Characters()
		{
			var characters = new List<CharacterGoodsInfo>();
			string[] names = { "Arthur", "Haya", "Wyatt" };
			// their traits, as GrowAssets' "Traits_<id>" categories name them (filled by the power slots of scene 2)
			DataTransfer.DataType[] traits = { DataTransfer.DataType.ExperiencedExplorer, DataTransfer.DataType.DogVision, DataTransfer.DataType.CardMinigameActivate };
			DataTransfer.DataType[] secondaryTraits = { DataTransfer.DataType.StubbornExplorer, DataTransfer.DataType.TrapShootingActivate, DataTransfer.DataType.TreasureHunterActivate };
			for (int i = 0; i < names.Length; i++)
			{
				string id = "vg_0" + (i + 2);
				characters.Add(new CharacterGoodsInfo
				{
					name = names[i],
					id = id,
					health = 3,
					skins = new[] { new SkinGoodInfo { name = names[i], id = id + "_sk_00", prefab = LethalHook(Avatar(names[i])) } },
					trait = traits[i],
					secondaryTrait = secondaryTraits[i],
				});
			}
			return characters;
		}
	}
}
