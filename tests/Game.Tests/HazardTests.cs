using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using DataTransfer;
using Soomla.Store;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Level 1 from x 40: spikes at 40, a switch at 43 that turns off the spike gate at 46, an NPC at 52, the checkpoint
	// at 57, the arrow trigger at 60, coins, the rare item at 67; a bomb at 75, a hypnotizing NPC at 81, quicksand at 86,
	// a treasure hunter pickup at 90 and the gate at 95.
	public class HazardTests
	{
		// From the menu over the gap 14-16 and the anchor at (31, 4) to about x 38.5.
		static GameRun PastTheAnchor()
		{
			var run = new GameRun();
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click StartLevelButton", "wait 1",
				"key Space", "wait 4.8", "hold Space 0.2", "wait 4.2", "hold Space 0.2", "key Space", "wait 0.9", "key Space", "wait 1.5");
			return run;
		}

		// J7 up to the death, then J9: revive at the checkpoint with the coins it saved.
		static GameRun DeadAndRevived()
		{
			GameRun run = PastTheAnchor();
			var hit = Player(run.Do("wait 3", "screen"));
			Assert.True(hit.x > 46.5f && hit.durability == 2f, "the spikes hit, the gate was off: " + hit);
			Assert.False(Object.FindObjectOfType<TriggeredTrapBehaviour>().toggled);
			Assert.Equal(1f, Player(run.Do("wait 3", "screen")).durability);
			string dead = run.Do("wait 4", "screen");
			Assert.Equal("DeathState", Player(dead).state);
			Assert.False(Object.FindObjectOfType<BombGetTouch>().GetComponent<Collider2D>().enabled);
			Assert.Matches(@"screens: GameOverRevive\r?\n", run.Do("wait 1.5", "screen"));
			DataRouter.SendData(DataType.PrimalHunterActivate, 1f); // a primal hunter boost as the dog lies dead
			string revivedScreen = run.Do("click TapToRevive", "screen");
			var revived = Player(revivedScreen);
			Assert.Equal((57f, 8, 3f), (revived.x, revived.coins, revived.durability));
			Vector3 saved = Object.FindObjectOfType<GameManager>().defaultSpawnPosition;
			Assert.Equal((57f, 0.5f, 0f), (saved.x, saved.y, saved.z));
			Assert.Contains("durability 3 speed 3", revivedScreen);
			Assert.Equal(1f, ScoreManager.GetCurrentScoreByType(ScoreType.Revive));
			return run;
		}

		[Fact]
		public void TheSpikesSwitchNpcAndArrowHurtUntilDeathAndATapRevivesAtTheCheckpoint()
		{
			// on a device whose numbers have a decimal comma
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			GameRun run;
			try { run = DeadAndRevived(); }
			finally { CultureInfo.CurrentCulture = culture; }
			// a bonus added after the last save is taken back by a revive
			ScoreManager.AddBonus(ScoreType.CommonCollectable, ScoreType.HustlerBonus, 10f);
			ScoreManager.SaveScoreLocal();
			ScoreManager.AddBonus(ScoreType.CommonCollectable, ScoreType.HustlerBonus, 10f);
			ScoreManager.RestoreScoreLocal();
			Assert.Equal(10f, ScoreManager.StoredBonusesTotal);
			DataRouter.SendData(DataType.PrimalHunterActivate, 1f); // a primal hunter boost after the revive
			Assert.Contains("durability 3 speed 7", run.Do("screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WithoutACheckpointDeathShowsGameOverAndATapRestartsTheLevel()
		{
			var run = new GameRun();
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click StartLevelButton", "wait 1", "key Space", "wait 7");
			string over = run.Do("screen");
			Assert.Matches(@"screens: GameOver\r?\n", over);
			Assert.Contains("buttons: TapToRestart", over);
			var restarted = Player(run.Do("click TapToRestart", "wait 0.5", "screen"));
			Assert.Equal(("PrestartState", 0f, 0), (restarted.state, restarted.x, restarted.coins));
		}

		[Fact]
		public void CoinsAndTheRareItemCountAndTheGateLeadsToTheDashboardAndTheNextLevel()
		{
			GameRun run = DeadAndRevived();
			int balance = StoreInventory.GetItemBalance(GrowAssets.COIN_CURRENCY.ID);
			run.Do("wait 0.5", "key Space");
			string dashboard = run.WaitFor("screens: Dashboard", 20);
			Assert.Equal(1f, ScoreManager.GetCurrentScoreByType(ScoreType.RareCollectable));
			Assert.Matches(@"screens: Dashboard\r?\n", dashboard);
			Assert.Contains("label CoinsCollected: 10\n", dashboard.Replace("\r", ""));
			Assert.Contains("label CoinsLimit: 10", dashboard);
			Assert.Contains("label RareBadgeLabel", dashboard);
			Assert.DoesNotContain("NoReviveBadge", dashboard);
			Assert.Equal(balance + 10, StoreInventory.GetItemBalance(GrowAssets.COIN_CURRENCY.ID));
			var scores = GameRoot.Level.GetCurrentLevel().Scores;

			run.Do("click NextButton", "wait 1");
			Assert.Equal((100.0, 100.0, 100.0, 0.0), (scores["world0level0coins"].Record, scores["world0level0rare_item"].Record,
				scores["world0level0no_powerup"].Record, scores["world0level0revive"].Record));
			Assert.Equal("world0level1", GameRoot.Level.GetCurrentLevel().ID);
			var again = new GameRun(false);
			Assert.Contains("LevelButton(Clone), LevelButton(Clone)\n", again.Do("click PlayButton", "click WorldButton", "screen").Replace("\r", ""));
		}

		// From x 72 the bot runs into a bomb (knock-back, StunState), a hypnotizing NPC (slowed, HypnotizedState, the
		// avatar's hypnotized layer on, and off again through its state behaviour) and quicksand (DrawnState, low gravity), then takes the treasure hunter pickup.
		[Fact]
		public void TheBombStunsTheNpcHypnotizesTheQuicksandDrawsInAndThePickupSendsItsChannel()
		{
			var run = new GameRun();
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click StartLevelButton", "wait 1", "key Space", "key B", "wait 22");
			var sent = new List<float>();
			DataRouter.SubscribeTo(DataType.TreasureHunterActivate, () => sent.Add(DataRouter.GetData<float>(DataType.TreasureHunterActivate)));
			Player player = Object.FindObjectOfType<Player>();
			Animator avatar = player.AnimationManager.animator;
			var seen = new List<string>();
			string screen = "", hypnotizer = "";
			int bombHandlers = 0;
			for (int i = 0; i < 150 && !screen.Contains("screens: Dashboard"); i++)
			{
				screen = run.Do("wait 0.1", "screen");
				hypnotizer += Regex.Match(screen, @"Hypnotizer\(Clone\) \w+").Value;
				var now = Player(screen);
				if (now.state == "FreeRunState" && seen.Contains("DrawnState")) // the bomb contact's handlers once out of the quicksand
					bombHandlers = ((System.Delegate)typeof(SkillGetter).GetField("GetInfoBeginEvent", BindingFlags.NonPublic | BindingFlags.Instance)
						.GetValue(player.skillsManager.GetPermanentSkill<BombGetTouch>())).GetInvocationList().Length;
				if (seen.Contains(now.state) || !(now.state == "StunState" || now.state == "HypnotizedState" || now.state == "DrawnState"))
					continue;
				seen.Add(now.state);
				var body = player.GetComponent<CustomPlatformerBody>();
				if (now.state == "StunState")
					Assert.True(body.GetSpeedDirection().y > 0f && now.x > 74f, "knocked up at the bomb: " + now);
				if (now.state == "HypnotizedState")
					Assert.Equal((1f, 1f), (body.groundSpeed, avatar.GetLayerWeight(avatar.GetLayerIndex("Hypnotized layer"))));
				if (now.state == "DrawnState")
					Assert.Equal((1f, 0.2f), (body.groundSpeed, body.gravityScale));
			}
			Assert.Equal(new[] { "StunState", "HypnotizedState", "DrawnState" }, seen);
			// the NPC recoils after its attack and calms down again
			Assert.Contains("Hypnotizer(Clone) GuardState", hypnotizer.Substring(hypnotizer.IndexOf("HypnotizeState")));
			Assert.Equal(1, bombHandlers);
			Assert.Contains("screens: Dashboard", screen);
			Assert.Equal(new[] { 1f }, sent);
			Assert.Equal(0f, avatar.GetLayerWeight(avatar.GetLayerIndex("Hypnotized layer")));
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void PauseByButtonOrKeyStopsTimeAndResumesAndTheRestartAndQuitButtonsWork()
		{
			GameRun run = PastTheAnchor();
			string paused = run.Do("click PauseButton", "screen");
			Assert.Contains("buttons: ResumeButton, PauseRestartButton, QuitButton", paused);
			Assert.Equal(Player(paused).x, Player(run.Do("wait 1", "screen")).x);
			float x = Player(run.Do("click ResumeButton", "screen")).x;
			Assert.True(Player(run.Do("wait 0.5", "screen")).x > x + 1f);
			Assert.Matches(@"screens: Pause\r?\n", run.Do("key P", "screen"));
			Assert.Matches(@"screens: Game\b", run.Do("key Return", "screen"));
			Assert.Equal("PrestartState", Player(run.Do("key P", "click PauseRestartButton", "wait 0.5", "screen")).state);
			Assert.Contains("scene: Menu", run.Do("key P", "click QuitButton", "wait 0.5", "screen"));
		}
	}
}
