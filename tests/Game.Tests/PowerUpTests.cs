/*
 * Checks level 1's power-ups: balances on the selection screen, buying with coins, slot states
 * during the run and character traits. StartLevel makes a fresh GameRun, lets an optional action
 * change the store's starting items before any click, then picks a character by its button number.
 * Slot states and labels are read from the screen dump, balances from StoreInventory directly.
 */
using System;
using Soomla.Store;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	public class PowerUpTests
	{
		/// <summary>
		/// Store item ids for the coin currency and two power-ups.
		/// </summary>
		const string Coins = "currency_coin", TreasureHunter = "vg_pw_01", TrapDestruction = "vg_pw_05";

		// Level 1 started from the menu (after `store` changes the starter pack), with the character button N.
		static GameRun StartLevel(Action store = null, int character = 1)
		{
			var run = new GameRun();
			// The store action runs before the menu is clicked, so the selection screen shows the
			// changed balances.
			if (store != null)
				store();
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click CharacterButton(Clone)#" + character, "click StartLevelButton", "wait 0.5");
			return run;
		}

		[Fact]
		public void TakenPowerUpPullsCoinsInTheRunAndIsSpentWhenTheDashboardIsLeft()
		{
			GameRun run = StartLevel();
			string start = run.Do("screen");
			foreach (string name in new[] { "TreasureHunter", "UnbreakableFocus", "TrapDestruction" })
				Assert.Contains("label " + name + "Balance: 5", start);

			// The power is chosen, then B hands play to the bot so the run goes on without further
			// keys.
			string taken = run.Do("click TreasureHunterPower", "wait 0.5", "key B", "screen");
			Assert.Contains("screens: Game, PowerUpsList, TreasurePower", taken);
			Assert.Contains("power slots: Main TreasureHunterActivate ready, Trait ExperiencedExplorer active", taken);

			string used = run.Do("key A", "wait 0.3", "screen");
			Assert.Contains("Main TreasureHunterActivate active", used);
			var player = Player(used);
			// An x under 4 with at least two coins means coins ahead of the player were pulled in,
			// not run into.
			Assert.True(player.x < 4f && player.coins >= 2, "coins pulled in ahead of the player: " + used);
			Assert.Contains("Main TreasureHunterActivate off", run.Do("wait 5", "screen"));

			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 30));
			// The balance is still 5 on the dashboard; the power is only spent when the dashboard
			// is left, taking it to 4.
			Assert.Equal(5, StoreInventory.GetItemBalance(TreasureHunter));
			run.Do("click DashboardExitButton", "wait 0.5");
			Assert.Equal(4, StoreInventory.GetItemBalance(TreasureHunter));
			Assert.Empty(Engine.Exceptions);
		}

		// Wyatt's Charm (treasure hunter at a lower priority) gives way to the taken treasure hunter and comes back when it is used up.
		[Fact]
		public void AUsedUpPowerUpSwitchesTheLowerPriorityTraitBackOn()
		{
			GameRun run = StartLevel(character: 3);
			run.Do("click TreasureHunterPower", "wait 0.5", "key B");
			// A fires the taken power; the character's own treasure hunter waits in the secondary
			// slot as ready while the main one runs.
			Assert.Contains("Main TreasureHunterActivate active, Trait CardMinigameActivate active, TraitSecondary TreasureHunterActivate ready", run.Do("key A", "screen"));
			// After 5.1 s the main power is off and the secondary slot turns active.
			Assert.Contains("Main TreasureHunterActivate off, Trait CardMinigameActivate active, TraitSecondary TreasureHunterActivate active", run.Do("wait 5.1", "screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BuyingTakes100CoinsAndGivesOneDecliningOrTooFewCoinsChangeNothing()
		{
			GameRun run = StartLevel(() =>
			{
				// Both balances are emptied and exactly 100 coins given, so one purchase uses up
				// every coin.
				StoreInventory.TakeItem(TreasureHunter, 5);
				StoreInventory.TakeItem(TrapDestruction, 5);
				StoreInventory.GiveItem(Coins, 100);
			});
			Assert.Contains("label TreasureHunterBuy: Buy", run.Do("screen"));

			Assert.Contains("ConfirmationScreen", run.Do("click TreasureHunterPower", "screen"));
			Assert.Contains("PowerupSelectScreen", run.Do("click DeclineButton", "screen"));
			// Declining leaves coins and balance as they were.
			Assert.Equal((100, 0), (StoreInventory.GetItemBalance(Coins), StoreInventory.GetItemBalance(TreasureHunter)));

			string bought = run.Do("click TreasureHunterPower", "click ConfirmButton", "screen");
			Assert.Equal((0, 1), (StoreInventory.GetItemBalance(Coins), StoreInventory.GetItemBalance(TreasureHunter)));
			Assert.Contains("label TreasureHunterBalance: 1", bought);
			// With no coins left the trap destruction power shows Unavailable, and tapping it
			// opens no confirmation.
			Assert.Contains("label TrapDestructionUnavailable: Unavailable", bought);

			string poor = run.Do("click TrapDestructionPower", "screen");
			Assert.Contains("PowerupSelectScreen", poor);
			Assert.DoesNotContain("ConfirmationScreen", poor);
			Assert.Equal((0, 0), (StoreInventory.GetItemBalance(Coins), StoreInventory.GetItemBalance(TrapDestruction)));
			Assert.Empty(Engine.Exceptions);
		}

		// Unbreakable focus: 3 charges of 3 s, then a 5 s cooldown; while on, traps run at half speed.
		[Fact]
		public void SlotSpendsChargesGoesToCooldownWhenEmptyAndRefills()
		{
			GameRun run = StartLevel();
			run.Do("click UnbreakableFocusPower", "wait 0.5", "key B");
			string on = run.Do("click FocusPowerButton", "key A", "screen");
			Assert.Contains("Main UnbreeakableFocusActivate active", on);
			Assert.Contains("Trap 0.5", on);
			// One activation spends one of three charges, and traps run at 0.5 while it is active.
			Assert.Contains("label PowerCharges: 2", on);
			Assert.Contains("label FocusPowerBalance: 5", on);

			string idle = run.Do("wait 3.1", "screen");
			Assert.Contains("Main UnbreeakableFocusActivate ready", idle);
			// The comma stops "Trap 1" from matching a longer value such as 1.5 or 10.
			Assert.Contains("Trap 1,", idle);

			// Two more activations spend the last charges; once the last has run out the slot is
			// in cooldown and traps are back at full speed.
			string cooldown = run.Do("key A", "wait 3.1", "key A", "wait 3.1", "key A", "screen");
			Assert.Contains("Main UnbreeakableFocusActivate cooldown", cooldown);
			Assert.Contains("Trap 1,", cooldown);

			// After the 5 s cooldown the slot is ready with all three charges back.
			string refilled = run.Do("wait 5", "screen");
			Assert.Contains("Main UnbreeakableFocusActivate ready", refilled);
			Assert.Contains("label PowerCharges: 3", refilled);
			Assert.Empty(Engine.Exceptions);
		}

		// Haya's traits: dog vision on the level start, soul of steel shooting the trap at x 40 when it is seen.
		[Fact]
		public void CharacterTraitsFireOnTheirEvents()
		{
			GameRun run = StartLevel(character: 2);
			string start = run.Do("key Space", "wait 0.3", "screen");
			// Dog vision is active from the level start; the secondary trait waits as ready for
			// its event.
			Assert.Contains("power slots: Trait DogVision active, TraitSecondary TrapShootingActivate ready", start);

			run.Do("key B", "wait 9");
			// After 9 s of bot play an Attach area particle system is in the scene.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnityEngine.ParticleSystem>(), p => p.name.StartsWith("Attach area"));
			string past = run.Do("wait 5", "screen");
			Assert.True(Player(past).x > 41f, past);
			Assert.Contains("TraitSecondary TrapShootingActivate cooldown", past);
			// The trap shot before the player reaches it leaves durability at 3 and no hook break
			// effect.
			Assert.Contains("durability 3", past);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>(), t => t.name == "Hook break effect(Clone)");
			Assert.Empty(Engine.Exceptions);
		}
	}
}
