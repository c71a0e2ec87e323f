using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	// World 1's Projectiles level (triggers at 6, 16, 26, 36, 46: bats, debuff, safe, assist, a prespawned arrow over 55.5)
	// and NPCs level (a patrol on a ledge at 12, a lunger at 24, a watchman at 38, a ranger at 54).
	public class FoeTests
	{
		// Runs from the menu into the level, a quarter second at a time, and returns every screen on the way (and the NPCs met).
		static (GameRun run, string screens) Through(string level, float seconds, HashSet<NPCBehaviour> npcs = null)
		{
			GameRun run = GameRun.AtIceLevel(level);
			var screens = new StringBuilder(run.Do("key Space"));
			for (float t = 0f; t < seconds; t += 0.25f)
			{
				screens.Append(run.Do("wait 0.25", "screen"));
				npcs?.UnionWith(Object.FindObjectsOfType<NPCBehaviour>());
			}
			return (run, screens.ToString());
		}

		[Fact]
		public void ProjectilesFlyTheDebuffSplatsTheAssistWaitsAndTheDroppedArrowHits()
		{
			var (run, screens) = Through("Projectiles", 22f);
			foreach (string seen in new[] { "Bat(Clone) flying (15.6, 0.5)", "Bat(Clone)=Attack", "Splat(Clone) (", "Safe projectile(Clone) flying",
				"Assist projectile(Clone) stopped", "Arrow(Clone) held (55.5, 5.0)", "Arrow(Clone) flying (55.5", "label Arrow warning sign: !", "BodySounds=Hit" })
				Assert.Contains(seen, screens);
			Assert.DoesNotContain("durability 1", screens.Substring(0, screens.IndexOf("Arrow(Clone) flying")));
			// the debuff's hit splats the camera three times, a splat each delayBwSplats; each fades and goes
			Assert.Equal(3, screens.Split("scene: ").Max(screen => Regex.Matches(screen, "Splat").Count));
			string dashboard = run.WaitFor("screens: Dashboard", 5f);
			Assert.Contains("coins 6 durability 1", dashboard);
			Assert.DoesNotContain("Splat", dashboard);
			Assert.Empty(Engine.Exceptions);
		}

		// The two bats from the trigger at 6 fly at the dog's height: the first passes through, the curled (lethal) one hits and breaks.
		[Fact]
		public void ALethalBatHitsAndBreaksAndAHarmlessOnePasses()
		{
			GameRun run = GameRun.AtIceLevel("Projectiles");
			string passed = run.Do("key Space", "wait 3.75", "screen");
			MatchCollection bats = Regex.Matches(passed, @"Bat\(Clone\) flying \(([\d.]+), 0\.5\)");
			Assert.Equal(2, bats.Count);
			Assert.True(float.Parse(bats[0].Groups[1].Value, CultureInfo.InvariantCulture) < GameRun.Player(passed).x, passed);
			Assert.Equal(3f, GameRun.Player(passed).durability);
			string hit = run.Do("wait 0.25", "screen");
			Assert.Equal(2f, GameRun.Player(hit).durability);
			Assert.Contains("BodySounds=Hit", hit);
			Assert.Single(Regex.Matches(hit, @"Bat\(Clone\) flying"));
			// the broken bat's sound and the coin's at 12
			Assert.Equal(2, Regex.Matches(hit, "Audio carrier=Destroy").Count);
			// a debuff hit while the splats of the one before are pending splats three times more, then no more
			DataTransfer.DataRouter.SendData(DataTransfer.DataType.SightDebuff, true);
			DataTransfer.DataRouter.SendData(DataTransfer.DataType.SightDebuff, true);
			Assert.DoesNotContain("Splat", run.Do("wait 3", "screen"));
			// the bats' id sent again, as a second trigger would: the released spawn points arm for a next wave
			DataTransfer.DataRouter.SendData<string>(DataTransfer.DataType.ProjectileTriggered, "bats");
			Assert.Equal(2, Regex.Matches(run.Do("wait 0.5", "screen"), @"Bat\(Clone\) flying").Count);
		}

		[Fact]
		public void NpcsPatrolLungeChargeAndShootAfterTheirGuardSawThePlayer()
		{
			var npcs = new HashSet<NPCBehaviour>();
			var (run, screens) = Through("NPCs", 20f, npcs);
			foreach (string seen in new[] { "Patrol(Clone) PatrolState", "Patrol(Clone) IdleState (14", "Lunger(Clone) GuardState", "Lunger(Clone) IdleState",
				"Lunger(Clone) LungeState", "Warning sign(Clone) Lethal", "Lunger(Clone)=Landing", "Watchman(Clone) EnforceState (36", "Watchman(Clone)=Attack",
				"Ranger(Clone) ShootingState", "Warning sign(Clone) Warning", "Ranger shot(Clone) flying", "Ranger(Clone)=Attack" })
				Assert.Contains(seen, screens);
			int charged = screens.IndexOf("Watchman(Clone) EnforceState"), shot = screens.IndexOf("Ranger shot(Clone) flying");
			Assert.DoesNotContain("durability 2", screens.Substring(0, charged));
			Assert.DoesNotContain("durability 1", screens.Substring(0, shot));
			Assert.Contains("durability 1", screens.Substring(shot));
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 5f));
			// the patrol (each turn a new patrol state) and the watchman, despawned behind the dog, keep no touch handler
			FieldInfo touch = typeof(NPCBehaviour).GetField("TouchPlayerEvent", BindingFlags.NonPublic | BindingFlags.Instance);
			var gone = npcs.Where(n => !n.gameObject.activeSelf).ToList();
			Assert.Contains(gone, n => n.name == "Patrol(Clone)");
			Assert.Contains(gone, n => n.name == "Watchman(Clone)");
			Assert.All(gone, n => Assert.Null(touch.GetValue(n)));
			Assert.Empty(Engine.Exceptions);
		}

		// A body moved as the NPC states move it, with a gravity scale of 2, falls at twice the default gravity of 20.
		[Fact]
		public void ABodyFallsAtItsGravityScale()
		{
			new GameRun();
			var body = new GameObject("Body");
			body.AddComponent<BoxCollider2D>();
			body.AddComponent<MovementController2D>();
			MovementOperator movement = body.AddComponent<MovementOperator>();
			movement.gravityScale = 2f;
			Engine.Frame();
			for (int i = 0; i < 30; i++)
				movement.UpdateMovement(Vector2.zero);
			Assert.Equal(-40f * Time.deltaTime * Time.deltaTime * 30 * 31 / 2, body.transform.position.y, 1);
		}
	}
}
