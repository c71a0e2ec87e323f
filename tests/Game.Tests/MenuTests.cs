using Soomla.Store;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		const string ToLevels = "click PlayButton", World = "click WorldButton", FirstLevel = "click LevelButton(Clone)#1";

		[Fact]
		public void MenuButtonsAndTheSliderSwitchScreensAndGoBack()
		{
			var run = new GameRun();
			Assert.Contains("buttons: MenuButton, PlayButton, SettingsButton, KennelButton, PowerUpsButton, TrophyButton", run.Do("screen"));
			Assert.Matches(@"screens: .*\bSettings\b", run.Do("click SettingsButton", "screen"));
			Assert.Matches(@"screens: .*\bStart\b", run.Do("click BackButton", "screen"));
			Assert.Matches(@"screens: .*\bWorldSelect\b", run.Do(ToLevels, "screen"));
			Assert.Contains("HomeButton", run.Do("click MenuButton", "screen"));
			Assert.DoesNotContain("HomeButton", run.Do("click MenuButton", "screen"));
			string home = run.Do("click MenuButton", "click HomeButton", "screen");
			Assert.Matches(@"screens: .*\bStart\b", home);
			Assert.Matches(@"screens: .*\bWorldSelect\b", run.Do(ToLevels, "screen"));
			Assert.DoesNotContain("HomeButton", run.Do("screen"));
		}

		[Fact]
		public void AWorldClickShowsItsLevelsAndTheResetButtonGoesBack()
		{
			var run = new GameRun();
			Assert.Contains("label WorldName: Jungle", run.Do(ToLevels, "screen"));
			string levels = run.Do(World, "screen");
			Assert.Matches(@"screens: .*\bLevelSelect\b", levels);
			Assert.Contains("label LevelName: 0-0\nlabel LevelName: 0-1", levels.Replace("\r", ""));
			Assert.Matches(@"screens: .*\bWorldSelect\b", run.Do("click BackButton", "screen"));
			Assert.Null(GameRoot.Level.GetCurrentWorldInfo());
		}

		[Fact]
		public void ALockedLevelCannotStartAndAnOpenOneOpensItsSettings()
		{
			var run = new GameRun();
			run.Do(ToLevels, World);
			Assert.Contains("LevelButton(Clone), LevelButton(Clone) (disabled)", run.Do("screen"));
			Assert.DoesNotContain("CharacterSelectScreen", run.Do("click LevelButton(Clone)#2", "screen"));
			string settings = run.Do(FirstLevel, "screen");
			Assert.Matches(@"screens: .*\bCharacterSelectScreen\b", settings);
			Assert.Contains("label LevelTitle: 0-0", settings);
			Assert.Equal("world0level0", GameRoot.Level.GetCurrentLevel().ID);
		}

		[Fact]
		public void LevelSettingsEquipTheChosenCharacterAndStartLoadsTheGame()
		{
			var run = new GameRun();
			string settings = run.Do(ToLevels, World, FirstLevel, "screen");
			Assert.Contains("label SelectedCharacter: Arthur", settings);
			foreach (string id in new[] { "vg_02", "vg_03", "vg_04" })
				Assert.Contains("picture Picture: Graphics/Characters/Medium/" + id, settings);
			Assert.Contains("label TreasureHunterBalance: 5", settings);

			Assert.Contains("label SelectedCharacter: Haya", run.Do("click CharacterButton(Clone)#2", "screen"));
			Assert.Equal("vg_03", GameRoot.Equipable.GetGoodId);
			Assert.Equal(1, StoreInventory.GetItemBalance("vg_03"));

			NGUIHost.Click(Engine.Find("StartLevelButton"));
			Assert.Matches(@"screens: .*\bLoading\b", run.Session.Screen());
			Assert.Contains("scene: Game", run.Do("wait 0.1", "screen"));
		}

		[Fact]
		public void PowerUpButtonsShowBalanceOrPurchaseOrUnavailable()
		{
			var run = new GameRun();
			StoreInventory.TakeItem("vg_pw_01", 5);
			StoreInventory.TakeItem("vg_pw_05", 5);
			string poor = run.Do(ToLevels, World, FirstLevel, "screen");
			Assert.Contains("label TreasureHunterUnavailable: Unavailable", poor);
			Assert.Contains("label UnbreakableFocusBalance: 5", poor);
			Assert.Contains("TreasureHunterPower (disabled)", poor);

			StoreInventory.GiveItem("currency_coin", 100);
			string rich = run.Do("click BackButton", FirstLevel, "screen");
			Assert.Contains("label TreasureHunterBuy: Buy", rich);
			Assert.Contains("label TrapDestructionBuy: Buy", rich);
			Assert.DoesNotContain("Unavailable", rich);
		}

		[Fact]
		public void KennelSkinsUnlockAfterTheInviteAnswerAndStayUnlocked()
		{
			var run = new GameRun();
			string profile = run.Do("click KennelButton", "click HayaButton", "screen");
			Assert.Contains("label Name: Agile senses\nlabel Price: 100\nlabel Name: Soul of Steel", profile.Replace("\r", ""));
			Assert.Contains("picture Picture: Graphics/Characters/Large/vg_03_sk_00", profile);
			Assert.Contains("label LockLabel", profile);
			Assert.DoesNotContain("label LockLabel", run.Do("click SkinItem(Clone)", "wait 0.1", "screen"));

			var again = new GameRun(freshData: false);
			Assert.DoesNotContain("label LockLabel", again.Do("click KennelButton", "click WyattButton", "screen"));
			CharacterGoodsInfo wyatt = GameRoot.Equipable.goods[2];
			SkinGoodInfo clicked = wyatt.skins[0];
			wyatt.skins = new[] { new SkinGoodInfo { id = "other", prefab = Engine.Prefab("Other") }, clicked };
			again.Do("click SkinItem(Clone)", "wait 0.1");
			Assert.Same(clicked.prefab, wyatt.prefab);
		}

		[Fact]
		public void PowerUpListShowsNamesAndPricesAndAClickTogglesTheDescription()
		{
			var run = new GameRun();
			string list = run.Do("click PowerUpsButton", "screen").Replace("\r", "");
			Assert.Contains("label Name: Greed is good\nlabel Price: 100\nlabel Name: Unbreakable focus\nlabel Price: 100\nlabel Name: Ballistic force", list);
			Assert.Contains("label Description: Player has 3 charges", run.Do("click PowerUpItem(Clone)#2", "screen"));
			Assert.DoesNotContain("label Description", run.Do("click PowerUpItem(Clone)#2", "screen"));
		}

		[Fact]
		public void SettingsSurviveARestart()
		{
			var run = new GameRun();
			Assert.Contains("label SoundOn: Sound: on\nlabel HintsOn: Hints: on", run.Do("click SettingsButton", "screen").Replace("\r", ""));
			run.Do("click SoundButton", "click HintsButton", "click RadiusButton", "click MusicButton");
			Assert.Equal(0f, AudioListener.volume);

			var again = new GameRun(freshData: false);
			Assert.Contains("label SoundOff: Sound: off\nlabel HintsOff: Hints: off", again.Do("click SettingsButton", "screen").Replace("\r", ""));
			Assert.Equal(0f, AudioListener.volume);
			Assert.False(GameRoot.Hint.active);
			Assert.True(Engine.Find("RadiusButton").GetComponent<UnityEngine.UI.Toggle>().isOn);
			GameObject music = Engine.Find("MusicButton");
			Assert.True(music.GetComponent<UnityEngine.UI.Toggle>().isOn);
			Assert.True(music.GetComponent<AudioSource>().enabled);
		}

		[Fact]
		public void ProgressResetRelocksTheSecondLevelAndRefillGivesItsGood()
		{
			var run = new GameRun();
			run.Do(ToLevels, World);
			var first = GameRoot.Level.GetLevelById("world0level0");
			first.Start();
			first.End(true);
			Assert.Matches(@"LevelButton\(Clone\), LevelButton\(Clone\)\r?\n", run.Do("click BackButton", World, "screen"));

			run.Do("click BackButton", "click BackButton", "click SettingsButton", "click RefillButton");
			Assert.Equal(10, StoreInventory.GetItemBalance("vg_pw_01"));
			run.Do("click ClearProgressButton", "click BackButton", ToLevels, World);
			Assert.Contains("LevelButton(Clone), LevelButton(Clone) (disabled)", run.Do("screen"));
			Assert.Equal(0, StoreInventory.GetItemBalance("vg_pw_01"));
		}
	}
}
