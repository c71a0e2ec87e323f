using System.Text;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	// World 1's Projectiles level (triggers at 6, 16, 26, 36, 46: bats, debuff, safe, assist, a prespawned arrow over 55.5)
	// and NPCs level (a patrol on a ledge at 12, a lunger at 24, a watchman at 38, a ranger at 54).
	public class FoeTests
	{
		// Runs from the menu into the level, a quarter second at a time, and returns every screen on the way.
		static (GameRun run, string screens) Through(string level, float seconds)
		{
			GameRun run = GameRun.AtIceLevel(level);
			var screens = new StringBuilder(run.Do("key Space"));
			for (float t = 0f; t < seconds; t += 0.25f)
				screens.Append(run.Do("wait 0.25", "screen"));
			return (run, screens.ToString());
		}

		[Fact]
		public void ProjectilesFlyTheDebuffSplatsTheAssistWaitsAndTheDroppedArrowHits()
		{
			var (run, screens) = Through("Projectiles", 22f);
			foreach (string seen in new[] { "Bat(Clone) flying (15.6, 0.5)", "Bat(Clone)=Attack", "Splat(Clone) (", "Safe projectile(Clone) flying",
				"Assist projectile(Clone) stopped", "Arrow(Clone) held (55.5, 5.0)", "Arrow(Clone) flying (55.5", "label Arrow warning sign: !", "BodySounds=Hit" })
				Assert.Contains(seen, screens);
			Assert.DoesNotContain("durability 2", screens.Substring(0, screens.IndexOf("Arrow(Clone) flying")));
			Assert.Contains("coins 6 durability 2", run.WaitFor("screens: Dashboard", 5f));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void NpcsPatrolLungeChargeAndShootAfterTheirGuardSawThePlayer()
		{
			var (run, screens) = Through("NPCs", 20f);
			foreach (string seen in new[] { "Patrol(Clone) PatrolState", "Patrol(Clone) IdleState (14", "Lunger(Clone) GuardState", "Lunger(Clone) IdleState",
				"Lunger(Clone) LungeState", "Warning sign(Clone) Lethal", "Lunger(Clone)=Landing", "Watchman(Clone) EnforceState (36", "Watchman(Clone)=Attack",
				"Ranger(Clone) ShootingState", "Warning sign(Clone) Warning", "Ranger shot(Clone) flying", "Ranger(Clone)=Attack" })
				Assert.Contains(seen, screens);
			int charged = screens.IndexOf("Watchman(Clone) EnforceState"), shot = screens.IndexOf("Ranger shot(Clone) flying");
			Assert.DoesNotContain("durability 2", screens.Substring(0, charged));
			Assert.DoesNotContain("durability 1", screens.Substring(0, shot));
			Assert.Contains("durability 1", screens.Substring(shot));
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 5f));
			Assert.Empty(Engine.Exceptions);
		}

		// A sight debuff splats the camera splatsCount times, a splat each delayBwSplats; each fades and goes.
		[Fact]
		public void ASightDebuffSplatsTheCameraThreeTimesAndTheSplatsFade()
		{
			GameRun run = GameRun.AtIceLevel("Projectiles");
			DataTransfer.DataRouter.SendData(DataTransfer.DataType.SightDebuff, true);
			run.Do("wait 0.3");
			Assert.Single(Object.FindObjectsOfType<SplatBehaviour>());
			run.Do("wait 0.4");
			Assert.Equal(3, Object.FindObjectsOfType<SplatBehaviour>().Length);
			run.Do("wait 1.5");
			Assert.Empty(Object.FindObjectsOfType<SplatBehaviour>());
		}

		// A fired trigger stays off while in view and re-arms when its renderer comes into the camera's view again.
		[Fact]
		public void AProjectileTriggerReArmsOnlyWhenItComesIntoViewAgain()
		{
			GameRun run = GameRun.AtIceLevel("Projectiles");
			run.Do("key Space", "wait 2.5");
			ProjectileTrigger trigger = Object.FindObjectOfType<ProjectileTrigger>();
			Assert.Equal((6f, true, false), (trigger.transform.position.x, trigger.isTriggered, trigger.GetComponent<Collider2D>().enabled));
			trigger.transform.position = new Vector3(-20f, 1f, 0f);
			run.Do("wait 0.1");
			Assert.True(trigger.isTriggered);
			trigger.transform.position = new Vector3(6f, 1f, 0f);
			run.Do("wait 0.1");
			Assert.Equal((false, true), (trigger.isTriggered, trigger.GetComponent<Collider2D>().enabled));
		}
	}
}
