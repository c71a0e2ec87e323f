/*
 * Drives the menu scenes through GameRun: each test starts on an empty data folder, types click,
 * key and wait commands, and checks the printed screen text along with store balances and level
 * state read straight from StoreInventory and GameRoot. Tests of persistence build a second
 * GameRun with freshData false, which keeps the data folder but clears static state as a new host
 * start would, so only what was saved carries over. Carriage returns are stripped wherever a check
 * spans several lines, so the checks hold for either line ending.
 */
using Soomla.Store;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// The usual path from the main menu to the first level's settings; "#1" picks the first of
		/// the same-named level buttons in screen order.
		/// </summary>
		const string ToLevels = "click PlayButton", World = "click WorldButton", FirstLevel = "click LevelButton(Clone)#1";

		[Fact]
		public void MenuButtonsAndTheSliderSwitchScreensAndGoBack()
		{
			var run = new GameRun();
			Assert.Contains("buttons: MenuButton, PlayButton, SettingsButton, KennelButton, PowerUpsButton, TrophyButton", run.Do("screen"));
			Assert.Matches(@"screens: .*\bSettings\b", run.Do("click SettingsButton", "screen"));
			Assert.Matches(@"screens: .*\bStart\b", run.Do("click BackButton", "screen"));
			Assert.Matches(@"screens: .*\bWorldSelect\b", run.Do(ToLevels, "screen"));
			// MenuButton toggles the side menu that holds HomeButton: the first click shows it,
			// the second hides it.
			Assert.Contains("HomeButton", run.Do("click MenuButton", "screen"));
			Assert.DoesNotContain("HomeButton", run.Do("click MenuButton", "screen"));
			string home = run.Do("click MenuButton", "click HomeButton", "screen");
			Assert.Matches(@"screens: .*\bStart\b", home);
			Assert.Matches(@"screens: .*\bWorldSelect\b", run.Do(ToLevels, "screen"));
			// The menu was closed by going home, so world select comes back without HomeButton.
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
			// Going back also unselects the world.
			Assert.Null(GameRoot.Level.GetCurrentWorldInfo());
		}

		[Fact]
		public void ALockedLevelCannotStartAndAnOpenOneOpensItsSettings()
		{
			var run = new GameRun();
			run.Do(ToLevels, World);
			// On fresh data only the first level is open.
			Assert.Contains("LevelButton(Clone), LevelButton(Clone) (disabled)", run.Do("screen"));
			// Clicking the disabled second level must not open the level settings.
			Assert.DoesNotContain("CharacterSelectScreen", run.Do("click LevelButton(Clone)#2", "screen"));
			string settings = run.Do(FirstLevel, "screen");
			Assert.Matches(@"screens: .*\bCharacterSelectScreen\b", settings);
			Assert.Contains("label LevelTitle: 0-0", settings);
			// Opening a level's settings makes it the current level.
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

			// The second character button selects Haya; equipping her gives the store one of her
			// good, vg_03.
			Assert.Contains("label SelectedCharacter: Haya", run.Do("click CharacterButton(Clone)#2", "screen"));
			Assert.Equal("vg_03", GameRoot.Equipable.GetGoodId);
			Assert.Equal(1, StoreInventory.GetItemBalance("vg_03"));

			// Clicked through NGUIHost and read before any wait, so the Loading screen is still
			// up; after 0.1 s the Game scene is loaded.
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
			// With those goods taken and no coins, Treasure Hunter reads Unavailable and its
			// button is disabled, while Unbreakable Focus keeps its 5.
			string poor = run.Do(ToLevels, World, FirstLevel, "screen");
			Assert.Contains("label TreasureHunterUnavailable: Unavailable", poor);
			Assert.Contains("label UnbreakableFocusBalance: 5", poor);
			Assert.Contains("TreasureHunterPower (disabled)", poor);

			StoreInventory.GiveItem("currency_coin", 100);
			// Leaving and reopening the settings redraws the labels; with 100 coins the emptied
			// power-ups offer Buy instead.
			string rich = run.Do("click BackButton", FirstLevel, "screen");
			Assert.Contains("label TreasureHunterBuy: Buy", rich);
			Assert.Contains("label TrapDestructionBuy: Buy", rich);
			Assert.DoesNotContain("Unavailable", rich);
		}

		// A power-up chosen on the level settings is the level's main power with no choice screen, and is spent as a choice in the level is.
		[Fact]
		public void APowerUpChosenInTheMenuIsTheLevelsMainPowerAndIsSpent()
		{
			var run = new GameRun();
			string level = run.Do(ToLevels, World, FirstLevel, "click TreasureHunterPower", "click UnbreakableFocusPower", "click StartLevelButton", "wait 1", "screen");
			// The later of the two clicks wins: Unbreakable Focus fills the Main slot, and no
			// power-up choice screen is shown.
			Assert.Contains("screens: HintsScreen, Game, PowerUpsList, FocusPower,", level);
			Assert.Contains("power slots: Main UnbreeakableFocusActivate ready", level);
			// The chosen good is not taken while the level runs; quitting through the pause menu
			// spends one, 5 to 4.
			Assert.Equal(5, StoreInventory.GetItemBalance("vg_pw_03"));
			run.Do("key P", "click QuitButton", "wait 0.5");
			Assert.Equal(4, StoreInventory.GetItemBalance("vg_pw_03"));
			Assert.Empty(Engine.Exceptions);
		}

		// The wallet of the main and level-settings screens rises by a level's coins and falls by a purchase in a level;
		// the level's badges show on its button and its settings.
		[Fact]
		public void TheWalletRisesAfterALevelAndFallsAfterAPurchaseAndTheBadgesShow()
		{
			var run = new GameRun();
			StoreInventory.TakeItem("vg_pw_01", 5);
			Assert.Contains("label Wallet: 0", run.Do("screen"));
			run.Do(ToLevels, World, FirstLevel, "click StartLevelButton", "wait 1", "key Space", "key B");
			run.WaitFor("screens: Dashboard", 120);
			string badges = "label CoinsBadgeLabel: all coins\nlabel RareBadgeLabel: rare item\nlabel NoPowerUpBadgeLabel: no power-up\nlabel NoReviveBadgeLabel: no revive\n";
			// After the bot's run the level map shows all four badges under 0-0, before 0-1.
			Assert.Contains("label LevelName: 0-0\n" + badges + "label LevelName: 0-1", run.Do("click DashboardExitButton", "wait 0.5", "screen").Replace("\r", ""));
			int coins = StoreInventory.GetItemBalance("currency_coin");
			// The exact coin count depends on the run, so only a range is checked.
			Assert.InRange(coins, 1, 99);
			string settings = run.Do(FirstLevel, "screen").Replace("\r", "");
			Assert.Contains("label Wallet: " + coins + "\n" + badges, settings);

			StoreInventory.GiveItem("currency_coin", 100);
			Assert.Contains("label Wallet: " + (coins + 100), run.Do("click BackButton", FirstLevel, "screen"));
			UILabel wallet = Engine.Find("Wallet").GetComponent<UILabel>();
			// One Treasure Hunter bought inside the level, then the level is quit.
			run.Do("click StartLevelButton", "wait 1", "click TreasureHunterPower", "click ConfirmButton", "key P", "click QuitButton", "wait 0.5");
			// The Wallet label found in the first menu keeps its old text; only the menu reached
			// afterwards shows the new balance.
			Assert.Equal("" + (coins + 100), wallet.text); // the menu's label, left, is not written
			// The new wallet is back at coins, so the in-level purchase took the 100 given above.
			Assert.Contains("label Wallet: " + coins + "\n", run.Do("click MenuButton", "click HomeButton", "screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void KennelSkinsUnlockAfterTheInviteAnswerAndStayUnlocked()
		{
			var run = new GameRun();
			string profile = run.Do("click KennelButton", "click HayaButton", "screen");
			Assert.Contains("label Name: Agile senses\nlabel Price: 100\nlabel Name: Soul of Steel", profile.Replace("\r", ""));
			Assert.Contains("picture Picture: Graphics/Characters/Large/vg_03_sk_00", profile);
			Assert.Contains("label LockLabel", profile);
			// Clicking the locked skin answers the invite and unlocks it.
			Assert.DoesNotContain("label LockLabel", run.Do("click SkinItem(Clone)", "wait 0.1", "screen"));

			// The unlock is saved: after a restart Wyatt's skin shows no lock either.
			var again = new GameRun(freshData: false);
			Assert.DoesNotContain("label LockLabel", again.Do("click KennelButton", "click WyattButton", "screen"));
			CharacterGoodsInfo wyatt = GameRoot.Equipable.goods[2];
			SkinGoodInfo clicked = wyatt.skins[0];
			// The skins array is replaced after the screen was built, putting another skin first,
			// so the check below passes only if the click equips the skin its item was made for,
			// not whatever now sits at its index.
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
			// A click on the second power-up shows its description; the same click again hides it.
			Assert.Contains("label Description: Player has 3 charges", run.Do("click PowerUpItem(Clone)#2", "screen"));
			Assert.DoesNotContain("label Description", run.Do("click PowerUpItem(Clone)#2", "screen"));
		}

		// The music toggle (on the music source) starts off; with the other settings it is kept across a restart.
		[Fact]
		public void SettingsAndTheMusicToggleSurviveARestart()
		{
			var run = new GameRun();
			string settings = run.Do("click SettingsButton", "screen").Replace("\r", "");
			Assert.Contains("label SoundOn: Sound: on\nlabel HintsOn: Hints: on", settings);
			// Music starts off: the audio line lists nothing.
			Assert.Contains("audio: \n", settings);
			int changes = 0;
			Object.FindObjectOfType<SettingsController>().SettingsChangeEvent += () => changes++;
			// Sound off mutes the audio, while the music source now plays the menu theme.
			Assert.Contains("audio (muted): Music=menu theme\n", run.Do("click SoundButton", "click HintsButton", "click RadiusButton", "click Music", "screen"));
			// Of the four clicks, only two raise SettingsChangeEvent.
			Assert.Equal(2, changes);

			var again = new GameRun(freshData: false);
			Assert.Contains("label SoundOff: Sound: off\nlabel HintsOff: Hints: off", again.Do("click SettingsButton", "screen").Replace("\r", ""));
			Assert.False(GameRoot.Hint.active);
			Assert.True(Engine.Find("RadiusButton").GetComponent<UnityEngine.UI.Toggle>().isOn);
			Assert.Contains("audio (muted): Music=menu theme\n", again.Do("screen"));
			// A second Music click stops it again after the restart.
			Assert.Contains("audio (muted): \n", again.Do("click Music", "screen"));
		}

		[Fact]
		public void ProgressResetRelocksTheSecondLevelAndRefillGivesItsGood()
		{
			var run = new GameRun();
			run.Do(ToLevels, World);
			var first = GameRoot.Level.GetLevelById("world0level0");
			first.Start();
			first.End(true);
			// Ending the first level through Soomla unlocks the second; reopening the world
			// redraws both buttons enabled.
			Assert.Matches(@"LevelButton\(Clone\), LevelButton\(Clone\)\r?\n", run.Do("click BackButton", World, "screen"));

			run.Do("click BackButton", "click BackButton", "click SettingsButton", "click RefillButton");
			// Refill brings the first power-up's balance to 10; ClearProgress then relocks the
			// level and empties that balance.
			Assert.Equal(10, StoreInventory.GetItemBalance("vg_pw_01"));
			run.Do("click ClearProgressButton", "click BackButton", ToLevels, World);
			Assert.Contains("LevelButton(Clone), LevelButton(Clone) (disabled)", run.Do("screen"));
			Assert.Equal(0, StoreInventory.GetItemBalance("vg_pw_01"));
			int ends = 0;
			DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.LevelEnd, () => ends++);
			first = GameRoot.Level.GetLevelById("world0level0");
			first.Start();
			first.End(true);
			// After the reset a level end still sends LevelEnd exactly once.
			Assert.Equal(1, ends);
		}
	}
}
