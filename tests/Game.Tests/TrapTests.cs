using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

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
			float jumpedOnThinIce = 0f, thinIceGone = 0f;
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
				// a jump off the thin ice pauses its countdown: it goes on at the landing, not from the start
				if (jumpedOnThinIce == 0f && p[0] > 86.3f && p[1] > 0.4f && p[1] < 0.6f && screen.Contains("Thin ice"))
				{
					run.Do("key Space");
					jumpedOnThinIce = p[0];
				}
				if (jumpedOnThinIce > 0f && thinIceGone == 0f && !screen.Contains("Thin ice"))
					thinIceGone = p[0];
				if (p[0] > 45f && seen.Add("focus"))
				{
					Assert.Contains("Trap 0.5", run.Do("key A", "screen"));
					Assert.Equal(2f, Object.FindObjectOfType<PathaysTrapManager>().pathwaysSpeed);
				}
			}
			Assert.Contains("screens: Dashboard", screen);
			Assert.Equal(1.5f, slowestOnDrift);
			Assert.True(jumpedOnThinIce > 0f && thinIceGone < jumpedOnThinIce + 2.8f, "jumped at " + jumpedOnThinIce + ", the ice gone at " + thinIceGone);
			foreach (var (from, to) in new[] { (16f, 19f), (35f, 38f), (46f, 57f), (63f, 67f), (74f, 80f), (87f, 92f) })
				Assert.True(hits.Any(x => x > from && x < to), "a hit between " + from + " and " + to + ": " + string.Join(", ", hits));
			Assert.DoesNotContain(hits, x => x > 20f && x < 33f);
			Assert.Equal(new[] { "gate off", "Icicle(Clone)=Move", "focus", "Ice mill(Clone)=Move", "Ice shard(Clone)=Move", "thin ice broke" }.OrderBy(s => s), seen.OrderBy(s => s));
			// the snow puff and the ice shatter went once played
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Snow puff(Clone)" || t.name == "Ice shatter(Clone)");
			Assert.Empty(Engine.Exceptions);
		}

		// Deaths after the shard trigger at 70 came into view revive at a checkpoint before it: the trigger, put back by the
		// revive untouched, is spawned again and armed once, so passing it shows one warning and sends the shard.
		[Fact]
		public void AfterARevivePassingTheShardTriggerWarnsOnceAndSendsTheShard()
		{
			GameRun run = GameRun.AtIceLevel("Traps");
			run.Do("key Space");
			int revives = 0, warnings = 0;
			string screen = run.Do("screen");
			for (int i = 0; i < 400 && Player(screen).x < 72f; i++)
			{
				screen = run.Do("wait 0.25", "screen");
				if (screen.Contains("screens: GameOverRevive"))
				{
					revives++;
					screen = run.Do("click TapToRevive", "wait 0.5", "key Space", "screen");
				}
				warnings = Mathf.Max(warnings, Regex.Matches(screen, "label Shard warning sign").Count);
			}
			Assert.True(revives > 0);
			Assert.Equal(1, warnings);
			Assert.Contains("Ice shard(Clone) flying", screen);
			// two more waves, as the trigger sends them, while the shard flies: its hit on the dog breaks it alone, the others fly on
			var shards = Object.FindObjectOfType<ProjectileManager>();
			float durability = Player(screen).durability;
			shards.TriggerActivated();
			run.Do("wait 0.6");
			shards.TriggerActivated();
			screen = run.Do("wait 1", "screen");
			Assert.True(Player(screen).durability < durability, screen);
			Assert.Equal(2, Regex.Matches(screen, @"Ice shard\(Clone\) flying").Count);
			// a second trigger within the first one's delay: each warning follows its own point (no exception)
			shards.TriggerActivated();
			run.Do("wait 0.1");
			shards.TriggerActivated();
			run.Do("wait 0.1");
			// a trap timer reset before it is due, as a disposed drop trap resets its drop, does not fire
			int drops = 0;
			TimeLogic.TimerInfo.CallbackDelegate drop = () => drops++;
			TimeManager.SetTimer(TimeChannelType.Trap, 0.1f, drop);
			TimeManager.ResetTimer(TimeChannelType.Trap, drop);
			run.Do("wait 0.5");
			Assert.Equal(0, drops);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
