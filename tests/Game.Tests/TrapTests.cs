using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DataTransfer;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	// The Traps level (world 1): snowdrift at 8, ice floor 14-20 under the ice block at 17.5, pressure plate at 26 and
	// spike gate at 29, lever at 33 and icicle at 37, checkpoint 42, piston at 48, mill at 55, saw 64-66, checkpoint 68,
	// shard trigger at 70, checkpoint 84, thin ice 86-92 over the spike pit, the gate at 100.
	public class TrapTests
	{
		// The run without jumps, from the menu with the unbreakable focus power (used at x 45); a tap revives at a checkpoint.
		[Fact]
		public void OnTheTrapsLevelEachTrapSlowsHitsOrGivesWayAsItsCodeSays()
		{
			GameRun run = GameRun.AtIceLevel("Traps");
			run.Do("click UnbreakableFocusPower");
			var hits = new List<float>();
			var seen = new HashSet<string>();
			float durability = 3f, slowestOnDrift = 3f;
			string screen = "";
			for (int i = 0; i < 500 && !screen.Contains("screens: Dashboard"); i++)
			{
				screen = run.Do("wait 0.25", "screen");
				if (screen.Contains("screens: GameOverRevive"))
				{
					run.Do("click TapToRevive", "wait 0.5", "key Space");
					durability = 3f;
					continue;
				}
				Match m = Regex.Match(screen, @"player: \w+ at \((-?[\d.]+), (-?[\d.]+)\) coins \d+ durability (-?[\d.]+) speed ([\d.]+)");
				Assert.True(m.Success, screen);
				float[] p = Enumerable.Range(1, 4).Select(g => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray();
				if (p[2] < durability)
					hits.Add(p[0]);
				durability = p[2];
				if (p[0] > 6.5f && p[0] < 9.5f)
					slowestOnDrift = Mathf.Min(slowestOnDrift, p[3]);
				foreach (string sound in new[] { "Icicle(Clone)=Move", "Ice mill(Clone)=Move", "Ice shard(Clone)=Move" })
					if (screen.Contains(sound))
						seen.Add(sound);
				if (p[0] > 24f && p[0] < 29f && !screen.Contains("Spikes on"))
					seen.Add("gate off");
				if (p[1] < -0.4f && !screen.Contains("Thin ice"))
					seen.Add("thin ice broke");
				if (p[0] > 45f && seen.Add("focus"))
				{
					Assert.Contains("Trap 0.5", run.Do("key A", "screen"));
					Assert.Equal(2f, Object.FindObjectOfType<PathaysTrapManager>().pathwaysSpeed);
				}
			}
			Assert.Contains("screens: Dashboard", screen);
			Assert.Equal(1.5f, slowestOnDrift);
			foreach (var (from, to) in new[] { (16f, 19f), (35f, 38f), (46f, 57f), (63f, 67f), (74f, 80f), (87f, 92f) })
				Assert.True(hits.Any(x => x > from && x < to), "a hit between " + from + " and " + to + ": " + string.Join(", ", hits));
			Assert.DoesNotContain(hits, x => x > 20f && x < 33f);
			Assert.Equal(new[] { "gate off", "Icicle(Clone)=Move", "focus", "Ice mill(Clone)=Move", "Ice shard(Clone)=Move", "thin ice broke" }.OrderBy(s => s), seen.OrderBy(s => s));
			Assert.Empty(Engine.Exceptions);
		}

		// The crushing ice counts down only while its trigger is touched: an end signal of its own id pauses it, another's does not.
		[Fact]
		public void TheCrushingIceFallsAfterItsDelayOfTouchAndPausesWhenItsTriggerIsLeft()
		{
			var run = new GameRun();
			var go = new GameObject("Ice");
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			body.gravityScale = 0f;
			go.AddComponent<DamageListener>();
			CrushingIceTrap ice = go.AddComponent<CrushingIceTrap>();
			ice.id = "1";
			ice.destructDelay = 0.5f;
			run.Do("wait 0.1");
			DataRouter.SendData(DataType.TrapTriggerStart, "1");
			DataRouter.SendData(DataType.TrapTriggerEnd, "1");
			run.Do("wait 1");
			Assert.True(body.isKinematic, "paused when its trigger is left");
			DataRouter.SendData(DataType.TrapTriggerStart, "1");
			DataRouter.SendData(DataType.TrapTriggerEnd, "2");
			run.Do("wait 0.1");
			Assert.False(body.isKinematic, "falls once touched again, whatever other triggers do");
		}
	}
}
