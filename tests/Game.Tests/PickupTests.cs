/*
 * Drives the Pickups level with scripted GameRun commands and checks each pickup through the text
 * that every "screen" command returns, which Player parses into state, position, coins and
 * durability. Both tests start fresh at the level and also look at live scene objects and the
 * engine's recorded exceptions.
 */
using Assets.GO_behaviors;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// World 1's Pickups level: coins at 4 and 6, unbreakable focus at 9, treasure hunter at 14, coins at 20-24, a fake
	// coin at 28, primal hunter at 31, the chalice at 34, a gap from 38 to 40 and the gate at 45.
	public class PickupTests
	{
		[Fact]
		public void EachPickupDoesItsPartWithItsSoundAndTheChaliceLightsTheRareBadge()
		{
			GameRun run = GameRun.AtIceLevel("Pickups");
			// Taking the trap destruction power puts its sound on the main power channel; Space
			// starts the run and A fires the power.
			Assert.Contains("MainPowerSounds=TrapDestruction", run.Do("click TrapDestructionPower", "wait 0.5", "key Space", "key A", "screen"));
			string focus = run.Do("wait 2.5", "screen");
			Assert.Contains("Trap 0.5", focus);
			Assert.Contains("label CoinCounter: 2", focus);
			Assert.Contains("Audio carrier=Destroy", focus);
			var drawn = Player(run.Do("wait 4", "screen"));
			// An x below 23 with five coins means the coins at 20-24 were counted before the
			// player reached them.
			Assert.True(drawn.x < 23f && drawn.coins == 5, "the coins after the treasure hunter are drawn in: " + drawn);
			string fake = run.Do("wait 2.5", "screen");
			Assert.Contains("Audio carrier=Destroy", fake);
			Assert.Equal(5, Player(fake).coins);
			float x = Player(run.Do("wait 2", "screen")).x;
			Assert.True(x - Player(fake).x > 7.5f, "the primal hunter speeds the run up: " + x);

			string dashboard = run.Do("hold Space 0.2", "wait 4", "screen");
			Assert.Contains("screens: Dashboard", dashboard);
			Assert.Contains("label RareBadgeLabel", dashboard);
			Assert.Contains("label CoinsCollected: 5", dashboard);
			// No auto-despawning effect may be left in the scene once the dashboard shows.
			Assert.Empty(Object.FindObjectsOfType<CFX_AutoDespawn>());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ADeathDropsTheRunsCoinsAndItsEffectGoes()
		{
			GameRun run = GameRun.AtIceLevel("Pickups");
			run.Do("key Space");
			// WaitFor runs the game until the screen text holds DeathState, with 15 as its limit;
			// the coins then held are the count the drop effect must show.
			int coins = Player(run.WaitFor("DeathState", 15)).coins;
			DropCoinsEffect drop = Object.FindObjectOfType<DropCoinsEffect>();
			Assert.True(coins > 0);
			// The effect shows one particle per dropped coin.
			Assert.Equal(coins, drop.GetComponent<ParticleSystem>().particleCount);
			run.Do("wait 1.5");
			Assert.False(drop.gameObject.activeSelf);
		}
	}
}
