using DataTransfer;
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
			run.Do("wait 1.5");
			DataRouter.SendData(DataType.ReachLevelEnd, true);
			Assert.Contains("mouse targets: Card1 Deal, Card2 Deal, Card3 Deal", run.Do("wait 0.1", "screen"));
			string dashboard = run.Do("click CardMinigameSkipButton", "wait 1", "screen");
			Assert.Contains("screens: Dashboard", dashboard);
			Assert.DoesNotContain("mouse targets", dashboard);
			Assert.DoesNotContain("BonusCounter", dashboard);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheTutorialLevelStopsAtEachObjectiveShowsItsCardAndGoesOnOnTheTypedInput()
		{
			var run = new GameRun();
			GameRoot.Level.SelectWorld(CustomItemType.JungleWorld);
			GameRoot.Level.SelectLevel(1);
			GameRoot.GoToState(StateEnum.GameState);
			string hop = run.Do("wait 0.5", "key Space", "wait 3", "screen");
			Assert.Contains("screens: Tutorial", hop);
			Assert.Contains("label TutorialDescription: Tap to hop over the gaps.", hop);
			Assert.Contains("label TutorialContinue: Tap to continue", hop);
			Assert.Contains("time: paused", hop);

			// on: hop the gaps 8-10 and 16-18 up to the power objective
			string power = run.Do("click TutorialContinueButton", "wait 0.7", "hold Space 0.3", "wait 2.33", "hold Space 0.3", "wait 2.5", "screen");
			Assert.Contains("label TutorialDescription: Tap the power up to draw the coins in.", power);
			Assert.Contains("label TutorialContinue: Tap the power up", power);
			Assert.Contains("time: paused", power);

			string resumed = run.Do("click TreasurePowerButton", "screen");
			Assert.DoesNotContain("TutorialDescription", resumed);
			Assert.DoesNotContain("time: paused", resumed);
			Assert.Contains("Main TreasureHunterActivate active", resumed);

			Assert.Contains("screens: Dashboard", run.Do("wait 1.2", "hold Space 0.3", "wait 2.5", "screen"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
