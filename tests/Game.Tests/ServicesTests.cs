/*
 * Tests the game's services through whole GameRun sessions: hints, achievements and their splash
 * screens, social calls, analytics, the save file and sound. A GameRun made with freshData: false
 * starts again on the data the previous run saved, which is how each test checks what survives a
 * restart. Printed captures console output to read the social and analytics log lines, while
 * GameRoot's storage, achievements and level services are fed or read directly alongside the
 * screen dumps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using DataStore;
using DataTransfer;
using Soomla.Levelup;
using Xunit;

namespace Game.Tests
{
	// Hints, trophies, social, analytics, saving and music (J16, J18, J20, J23, J25, J27).
	public class ServicesTests
	{
		// What the game printed through the console (Debug.Log, the Analytics stand-in) while acting.
		static string Printed(Action act)
		{
			// Console.Out is restored in finally, so a throwing action does not leave later output
			// going to the capture.
			TextWriter console = Console.Out;
			var printed = new StringWriter();
			Console.SetOut(printed);
			try { act(); }
			finally { Console.SetOut(console); }
			return printed.ToString();
		}

		// World 1's levels done before, then level 1 by the bot and level 2, the tutorial, by the bot and the taps its objectives
		// wait for, then out to the menu, where the Ice world, shut before, opens.
		[Fact]
		public void CompletingTheLastLevelsUnlocksATrophyOnTheSplashAndTheShelfAfterARestartAndTheIceWorld()
		{
			var run = new GameRun();
			for (int i = 0; i < GameHost.Scenes.IceLevels.Length; i++)
				GameRun.CompleteLevel(1, i);
			// Before the last levels are played the Ice world button shows as disabled.
			Assert.Contains("WorldButton, IceWorldButton (disabled)", run.Do("click PlayButton", "screen"));
			run.Do("click WorldButton", "click LevelButton(Clone)", "click StartLevelButton", "wait 0.5", "key Space", "key B");
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 120));
			run.Do("click NextButton", "wait 0.5", "key Space", "key B");
			// 800/9 is about 88.9: eight of nine levels at 100/9 each.
			Assert.Equal(800f / 9f, GameRoot.Achievements.Progress<AdventureDog>(), 3);
			run.WaitFor("tweened in: TutorialContinue", 10);
			run.Do("click TutorialContinueButton");
			Assert.Contains("Tap the power up", run.WaitFor("tweened in: TutorialContinue", 10));
			run.Do("click TreasurePowerButton");
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 10));

			// every level done: Adventure Dog's splash among those of this run, one after another on SplashEnd
			string screen = run.Do("click DashboardExitButton", "screen");
			var splashes = new List<string>();
			// Each NewTrophyScreen's trophy name is collected and dismissed with SplashEnd; the
			// cap of 8 ends the loop even if a splash never leaves.
			while (screen.Contains("NewTrophyScreen") && splashes.Count < 8)
			{
				splashes.Add(Regex.Match(screen, "label TrophyName: (.*)\n").Groups[1].Value);
				screen = run.Do("click SplashEndButton", "screen");
			}
			Assert.Contains("Adventure Dog", splashes);
			Assert.DoesNotContain("NewTrophyScreen", screen);
			// The Ice world now opens, on its first level, 1-0.
			Assert.Contains("label LevelName: 1-0", run.Do("click BackButton", "click IceWorldButton", "screen"));

			// A new run on the saved data shows the trophy at 100 and highlighted in the trophy
			// room.
			var again = new GameRun(freshData: false);
			Assert.Equal(100f, GameRoot.Achievements.Progress<AdventureDog>());
			string room = again.Do("click TrophyButton", "screen");
			Assert.Matches(@"screens: .*\bTrophyScreen\b", room);
			Assert.Matches(@"tweened in: .*\bAdventureDog highlight, AdventureDog trophy\b", room);
			Assert.Empty(UnityStandIn.Engine.Exceptions);
		}

		[Fact]
		public void AchievementsRiseByTheirOwnCountsAndQueueTheirSplashes()
		{
			var run = new GameRun();
			GameRoot.Storage.StoreData<TotalUsedCharactersData, string>("vg_02");
			GameRoot.Storage.StoreData<TotalUsedCharactersData, string>("vg_02");
			GameRoot.Storage.StoreData<TotalUsedCharactersData, string>("vg_03");
			// The repeated vg_02 counts once, so two characters of three give 200/3, about 66.67.
			Assert.Equal(200f / 3f, GameRoot.Achievements.Progress<ThreeHeroes>(), 3);

			// At 100 its splash, gone on SplashEnd.
			GameRoot.Storage.StoreData<TotalUsedCharactersData, string>("vg_04");
			// vg_04 is the third distinct character, taking progress to 100, and its splash is on
			// the next screen.
			Assert.Contains("label TrophyName: 3 Dogs are better than 1", run.Do("screen"));
			Assert.DoesNotContain("NewTrophyScreen", run.Do("click SplashEndButton", "screen"));
			// Progress can also be looked up by the achievement's name as a string.
			Assert.Equal(100f, GameRoot.Achievements.Progress("ThreeHeroes"));
		}

		[Fact]
		public void TheSaveFileKeepsEverySlotAndThePrefsAndLevelRecordsSurviveARestart()
		{
			var run = new GameRun();
			// Playing level 1 stores vg_02 among the used characters, as the list read back after
			// the restart shows.
			run.PlayFirstLevel();
			GameRoot.Storage.StoreData<TotalUsedCharactersData, string>("vg_03");
			GameRoot.Storage.StoreData<SocialActionsData, SocialActionType>(SocialActionType.FriendInvited);
			GameRoot.Storage.StoreData<FirstTimeData, string>(DataType.LevelStart.ToString());
			// SaveAll writes every slot before the restart; the next GameRun reads them back.
			GameRoot.Storage.SaveAll();

			new GameRun(freshData: false);
			Assert.Equal(new List<string> { "vg_02", "vg_03" }, GameRoot.Storage.GetGameData<TotalUsedCharactersData, List<string>>());
			Assert.Equal(new List<SocialActionType> { SocialActionType.FriendInvited },
				GameRoot.Storage.GetGameData<SocialActionsData, List<SocialActionType>>());
			Assert.True(GameRoot.Storage.GetGameData<FirstTimeData, Dictionary<string, bool>>()[DataType.LevelStart.ToString()]);
			// every coin and the rare item in one of nine levels: a ninth of each
			foreach (float progress in new[] { GameRoot.Achievements.Progress<HungryDog>(), GameRoot.Achievements.Progress<GoodNose>(), GameRoot.Achievements.Progress<BestFriend>() })
				Assert.Equal(100f / 9f, progress, 3);
			// All eight achievements are in the saved list.
			Assert.Equal(8, GameRoot.Storage.GetGameData<AchievementsData, List<AchievementItem>>().Count);
			// Level records are read after the jungle world is selected: level 0 completed, level
			// 1 able to start.
			GameRoot.Level.SelectWorld(CustomItemType.JungleWorld);
			Assert.True(GameRoot.Level.GetLevelById("world0level0").IsCompleted());
			Assert.True(GameRoot.Level.GetLevelById("world0level1").CanStart());
		}

		// The menu path to level 1, as the player taps it.
		static readonly string[] ToLevel = { "click PlayButton", "click WorldButton", "click LevelButton(Clone)", "click StartLevelButton", "wait 0.5" };

		[Fact]
		public void AHintShowsAtLevelStartUntilTheFirstTapAndNotWithTheHintsSettingOff()
		{
			var run = new GameRun();
			run.Do(ToLevel);
			string start = run.Do("screen");
			Assert.Matches(@"screens: .*\bHintsScreen\b", start);
			Assert.Contains("tweened in: HintBackground", start);
			string text = Regex.Match(start, "label HintLabel: (.*)\n").Groups[1].Value;
			// The hint shown is one of the configured hints.
			Assert.Contains(GameRoot.Hint.hints.hints, hint => hint.text == text);
			Assert.DoesNotContain("HintsScreen", run.Do("key Space", "wait 0.1", "screen"));

			// After more taps and a restart a hint shows again, other than the last one.
			string again = run.Do("wait 0.5", "key Space", "wait 0.5", "key P", "click PauseRestartButton", "wait 0.5", "screen");
			Assert.Matches(@"screens: .*\bHintsScreen\b", again);
			// The restarted level's hint differs from the one shown first.
			Assert.DoesNotContain("HintLabel: " + text + "\n", again);

			// A fresh run turns hints off in settings; a run on that saved data then shows no hint
			// at level start.
			Assert.Contains("Hints: off", new GameRun().Do("click SettingsButton", "click HintsButton", "screen"));
			var off = new GameRun(freshData: false);
			off.Do(ToLevel);
			string quiet = off.Do("screen");
			Assert.DoesNotContain("HintLabel", quiet);
			Assert.DoesNotContain("HintBackground", quiet);
		}

		[Fact]
		public void LogInAndInviteAnswerAsCancelledAndTheInviteIsSaved()
		{
			var run = new GameRun();
			string logIn = Printed(() => run.Do("click TrophyButton", "click LogInButton"));
			// Log in answers False both with and without publishing rights, as when cancelled.
			Assert.Contains("FacebookManager > Log in = False", logIn);
			Assert.Contains("FacebookManager > Log in with publishing rights = False", logIn);
			Assert.Contains("label TrophyName: Thank you!", run.Do("click InviteButton", "screen"));
			bool answered = false;
			// A direct TryInvite calls back within a tenth of a second.
			new FacebookManager().TryInvite(callback: () => answered = true);
			run.Do("wait 0.1");
			Assert.True(answered);

			new GameRun(freshData: false);
			// The invite from the menu was saved and is read back after a restart.
			Assert.Contains(SocialActionType.FriendInvited, GameRoot.Storage.GetGameData<SocialActionsData, List<SocialActionType>>());
		}

		[Fact]
		public void AnalyticsPrintEveryEventAndFirstTimeOnesOncePerSaveFile()
		{
			var run = new GameRun();
			string first = Printed(() =>
			{
				run.PlayFirstLevel();
			});
			// Each event prints as its name and parameters; first-time events print under a name
			// ending in _firstTime.
			Assert.Contains("Analytics: PlayButtonPressed {PlayButtonPressed=True}", first);
			Assert.Contains("Analytics: LevelStart_firstTime {LevelSelect=True}", first);
			Assert.Contains("Analytics: LevelStart {Level_id=0-0,Dog_id=Arthur}", first);
			Assert.Contains("Analytics: LevelComplete_firstTime {LevelComplete=True}", first);
			Assert.Contains("Analytics: LevelComplete {Level_id=0-0,Dog_id=Arthur,", first);

			// On the saved data the first-time events were already sent, so none print again.
			var again = new GameRun(freshData: false);
			string second = Printed(() => again.Do(ToLevel));
			Assert.Contains("Analytics: LevelStart {", second);
			Assert.DoesNotContain("_firstTime", second);
		}

		// The music manager's themes and the player's sound managers, on the audio stand-in through a bot run of level 1.
		[Fact]
		public void TheMusicAndThePlayersSoundsFollowTheRun()
		{
			var run = new GameRun();
			Assert.Contains("audio: Music=menu theme\n", run.Do("click Music", "screen"));
			run.Do(ToLevel);
			Assert.Contains("audio: Music=jungle theme, VoiceSounds=Arthur\n", run.Do("screen"));
			Assert.Contains("LegsSounds=Run", run.Do("key Space", "wait 1.5", "screen"));

			run.Do("key B");
			// WaitFor returns the screen where the swing sound first plays, which also has the
			// weapon sound.
			Assert.Contains("WeaponSounds=Arthur", run.WaitFor("ArmsSounds=Swing", 60));
			Assert.Contains("BodySounds=Hit", run.WaitFor("BodySounds=Hit", 60));
			// The x from "player: state at (x," when the checkpoint sound plays; InvariantCulture
			// keeps the point as the decimal sign.
			float x = float.Parse(Regex.Match(run.WaitFor("Sfx=checkpoint", 60), @"player: \w+ at \(([\d.]+),").Groups[1].Value, CultureInfo.InvariantCulture);
			// The checkpoint sound plays between x 56.5 and 59.
			Assert.InRange(x, 56.5f, 59f);
			Assert.Contains("audio: Music=jungle theme, Sfx=level clear", run.WaitFor("screens: Dashboard", 120));
			// a playlist set on a sub-manager plays on its Play, not before
			SoundManager sound = UnityEngine.Object.FindObjectOfType<Player>().sound;
			sound.SetPlayList<BodySounds>(PlaylistType.Hit);
			// Setting the playlist alone does not play it.
			Assert.DoesNotContain("BodySounds=Hit", run.Do("screen"));
			sound.Play<BodySounds>();
			Assert.Contains("BodySounds=Hit", run.Do("screen"));
			var playlist = new Playlist { items = new[] { new PlayListItem { index = 0 }, new PlayListItem { index = 1 } } };
			// SelectNextItem moves from the first item, index 0, to the second, index 1.
			playlist.SelectNextItem();
			Assert.Equal(1, playlist.CurrentItem.index);
			Assert.Empty(UnityStandIn.Engine.Exceptions);
		}
	}
}
