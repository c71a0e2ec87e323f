using Soomla.Store;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	public class MiniGameTests
	{
		// Level 1 from the menu with Wyatt, the Hustler; Space starts the run (LevelStart fires the trait).
		static GameRun StartAsHustler()
		{
			var run = new GameRun();
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click CharacterButton(Clone)#3", "click StartLevelButton", "wait 1", "key Space");
			return run;
		}

		[Fact]
		public void TheHustlerLevelEndDealsTheCardsAndAPickedCardGivesItsResultOnTheDashboard()
		{
			GameRun run = StartAsHustler();
			run.Do("key B");
			string cards = run.WaitFor("Card3 Idle", 45);
			Assert.Contains("screens: CardMinigameScreen", cards);
			Assert.Contains("mouse targets: Card1 Idle, Card2 Idle, Card3 Idle", cards);

			float coins = ScoreManager.GetCurrentScoreByType(ScoreType.CommonCollectable);
			string picked = run.Do("click Card2", "screen");
			bool won = picked.Contains("Card2 Ace");
			Assert.True(won || picked.Contains("Card2 Two"), picked);

			string dashboard = run.Do("wait 3.5", "screen");
			Assert.Contains("screens: Dashboard", dashboard);
			Assert.DoesNotContain("mouse targets", dashboard);
			Assert.Equal(won, dashboard.Contains("label BonusCounter: + 10"));
			Assert.Equal(coins + (won ? 10 : 0), StoreInventory.GetItemBalance("currency_coin"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheSkipButtonEndsTheMiniGameWithoutABonus()
		{
			GameRun run = StartAsHustler();
			run.Do("key B");
			Assert.Contains("mouse targets: Card1", run.WaitFor("screens: CardMinigameScreen", 45));
			string dashboard = run.Do("click CardMinigameSkipButton", "wait 1", "screen");
			Assert.Contains("screens: Dashboard", dashboard);
			Assert.DoesNotContain("mouse targets", dashboard);
			Assert.DoesNotContain("BonusCounter", dashboard);
			Assert.Empty(Engine.Exceptions);
		}

		// Level 2 from the menu: the hop card at x 6, the save point at 13, the power card at 20.
		[Fact]
		public void TheTutorialLevelStopsAtEachObjectiveShowsItsCardAndGoesOnAlsoAfterARevive()
		{
			var run = new GameRun();
			run.PlayFirstLevel();
			run.Do("click LevelButton(Clone)#2", "click StartLevelButton");
			string hop = run.Do("wait 0.5", "key Space", "wait 3", "screen");
			Assert.Contains("screens: Tutorial", hop);
			Assert.Contains("label TutorialDescription: Tap to hop over the gaps.", hop);
			Assert.Contains("label TutorialContinue: Tap to continue", hop);
			Assert.Contains("time: paused", hop);

			// on: hop the gap 8-10, fall into the gap 16-18, revive at the save point, hop it up to the power objective
			Assert.Matches(@"screens: GameOverRevive\r?\n", run.Do("click TutorialContinueButton", "wait 0.7", "hold Space 0.3", "wait 7", "screen"));
			string revived = run.Do("click TapToRevive", "screen");
			Assert.Contains("player: PrestartState at (13.00, 0.50)", revived);
			Assert.DoesNotContain("GameOverRevive", revived);
			string power = run.Do("wait 0.5", "key Space", "wait 1", "hold Space 0.3", "wait 2", "screen");
			Assert.Contains("label TutorialDescription: Tap the power up to draw the coins in.", power);
			Assert.Contains("label TutorialContinue: Tap the power up", power);
			Assert.Contains("time: paused", power);

			string resumed = run.Do("click TreasurePowerButton", "screen");
			Assert.DoesNotContain("TutorialDescription", resumed);
			Assert.DoesNotContain("time: paused", resumed);
			Assert.Contains("Main TreasureHunterActivate active", resumed);

			// a fall into the next gap, a revive at the save point: the power objective, done, holds the run no more
			Assert.Matches(@"screens: GameOverRevive\r?\n", run.Do("wait 6", "screen"));
			Assert.DoesNotContain("time: paused", run.Do("click TapToRevive", "wait 0.5", "key Space", "wait 1", "hold Space 0.3", "wait 2", "screen"));
			Assert.Contains("screens: Dashboard", run.Do("wait 0.4", "hold Space 0.3", "wait 2.5", "screen"));
			Assert.Empty(Engine.Exceptions);
		}

		// The hop card's objective followed by a power objective and a tap objective: each shows its own screen and prompt.
		[Fact]
		public void FollowUpObjectivesOfOneCardEachWaitForTheirOwnTap()
		{
			var run = new GameRun();
			GameRun.CompleteLevel(0, 0);
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#2", "click StartLevelButton", "wait 0.5");
			TutorialInfo[] tutorials = UnityEngine.Object.FindObjectOfType<Tutorialmanager>().tutorialLevels[0].tutorials;
			tutorials[0].objectives = new[] { tutorials[0].objectives[0], tutorials[1].objectives[0],
				new TutorialObjective { activity = PlayerActivity.jump, description = "Hold to jump." } };
			run.Do("key Space", "wait 3", "click TutorialContinueButton", "wait 1.5");
			string power = run.Do("screen");
			Assert.Contains("label TutorialContinue: Tap the power up", power);
			Assert.Contains("Main TreasureHunterActivate ready", power);
			string jump = run.Do("click TreasurePowerButton", "wait 1.5", "screen");
			Assert.Contains("label TutorialDescription: Hold to jump.", jump);
			Assert.Contains("label TutorialContinue: Tap to continue", jump);
			DataTransfer.DataRouter.SendData(DataTransfer.DataType.PowerActivated, true); // what a power button's tap sends
			Assert.Contains("label TutorialDescription: Hold to jump.", run.Do("wait 0.5", "screen"));
			Assert.DoesNotContain("TutorialDescription", run.Do("click TutorialContinueButton", "screen"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
