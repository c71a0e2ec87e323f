using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	public class PlayTests
	{
		// Level 1 started from the menu by typed clicks; the power-up choice waits for Space.
		static GameRun StartLevel()
		{
			var run = new GameRun();
			// The closing second lets the level load, so the first screen shows the power-up
			// choice with the player in PrestartState.
			run.Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click StartLevelButton", "wait 1");
			return run;
		}

		// From the start: Space pushes off, a long jump (Space held) clears the gap 14-16, a jump at x 27 and a tap hook the anchor at (31, 4).
		static (string state, float x, float y, int coins, float durability) ToTheAnchor(GameRun run)
		{
			// These are the timings of the long test below: 4.8 s to the gap, a held jump, 4.2 s
			// to x 27, a held jump and a tap that shoots the hook.
			return Player(run.Do("key Space", "wait 4.8", "hold Space 0.2", "wait 4.2", "hold Space 0.2", "key Space", "wait 0.2", "screen"));
		}

		[Fact]
		public void FromTheMenuSpaceRunsJumpsTheGapSwingsOnTheAnchorAndLandsBeyond()
		{
			GameRun run = StartLevel();
			string start = run.Do("screen");
			Assert.Contains("PowerupSelectScreen", start);
			Assert.Equal("PrestartState", Player(start).state);

			string off = run.Do("key Space", "screen");
			Assert.Contains("PowerUpsList", off);
			// The screen may catch the player still pushing off or already in the air, so either
			// state passes.
			Assert.Matches("PushOffState|FreeFallState", Player(off).state);

			var running = Player(run.Do("wait 4.8", "screen"));
			Assert.Equal("FreeRunState", running.state);
			Assert.True(running.x > 13.5f && running.coins == 5, running.ToString());

			var jump = Player(run.Do("hold Space 0.2", "screen"));
			Assert.Equal("FreeFallState", jump.state);
			Assert.True(jump.y > 2f, "jumped: " + jump.y);
			var across = Player(run.Do("wait 4.2", "screen"));
			Assert.Equal("FreeRunState", across.state);
			Assert.True(across.x > 26f, "over the gap 14-16: " + across.x);

			// The held Space jumps and the tap that follows shoots the hook, so the screen right
			// after shows ShootingState with no wait.
			Assert.Equal("ShootingState", Player(run.Do("hold Space 0.2", "key Space", "screen")).state);
			var swing = Player(run.Do("wait 0.9", "screen"));
			Assert.Equal("SwingState", swing.state);
			// An x past 31 and y below 4 put the player beyond and under the anchor at (31, 4).
			Assert.True(swing.x > 31f && swing.y < 4f, "swung under the anchor: " + swing);

			Assert.Equal("FreeFallState", Player(run.Do("key Space", "screen")).state);
			var landed = Player(run.Do("wait 1.5", "screen"));
			Assert.Equal("FreeRunState", landed.state);
			Assert.True(landed.x > 37f && landed.y > 0.4f, "landed beyond the gap 28-36: " + landed);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheBotPlaysByItselfGPausesOnTheGridAndHHidesTheHud()
		{
			GameRun run = StartLevel();
			// B hands play to the bot and shows its label; pressing B again at the end removes it.
			Assert.Contains("label BotLabel: Bot", run.Do("key B", "screen"));
			var far = Player(run.Do("wait 12", "screen"));
			Assert.True(far.x > 37f && far.y > 0.4f && far.coins == 5, "the bot swung over both gaps: " + far);

			// The Player channel's time is read before G so it can be compared after a second of
			// waiting on the paused grid.
			float playerTime = TimeManager.TimeSinceLevelLoad(TimeChannelType.Player);
			string grid = run.Do("key G", "screen");
			Assert.Matches(@"grid: \d+ points", grid);
			Assert.Contains("time: paused", grid);
			// An empty screens list means every screen is hidden while the grid shows; Replace
			// drops carriage returns so the check holds with either line ending.
			Assert.Contains("screens: \n", grid.Replace("\r", ""));
			Assert.Equal(Player(grid).x, Player(run.Do("wait 1", "screen")).x);
			// Precision 1 compares to one decimal place, so the player clock may not have moved in
			// the paused second.
			Assert.Equal(playerTime, TimeManager.TimeSinceLevelLoad(TimeChannelType.Player), 1);

			string back = run.Do("key G", "screen");
			Assert.DoesNotContain("grid:", back);
			Assert.DoesNotContain("paused", back);
			Assert.Contains("PowerUpsList", back);

			// H swaps the HUD for GameScreenNoUI, and the second H brings it back with the bot
			// label still shown.
			Assert.Matches(@"screens: GameScreenNoUI\r?\n", run.Do("key H", "screen"));
			Assert.Contains("label BotLabel: Bot", run.Do("key H", "screen"));
			Assert.DoesNotContain("BotLabel", run.Do("key B", "screen"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WithNoAnchorInRangeATapDoesNotHookAndFallingBelowTheCameraKills()
		{
			GameRun run = StartLevel();
			// Without the long jump the player has run off into the gap by 5.2 s and is falling.
			var falling = Player(run.Do("key Space", "wait 5.2", "screen"));
			Assert.Equal("FreeFallState", falling.state);
			Assert.Equal("FreeFallState", Player(run.Do("key Space", "screen")).state);
			var dead = Player(run.Do("wait 0.5", "screen"));
			Assert.Equal("DeathState", dead.state);
			// A y below -4 is under the camera's lower edge, where the fall kills.
			Assert.True(dead.y < -4f, "below the camera's lower edge: " + dead.y);
		}

		[Fact]
		public void TheHangTimerReleasesTheSwingWhereThePlayerHangs()
		{
			GameRun run = StartLevel();
			Assert.Equal("SwingState", ToTheAnchor(run).state);
			// After 2.7 s more the player still hangs; 0.2 s later the hang timer has let go, and
			// the release leaves x within 2 of where it hung and y above 2.
			var hanging = Player(run.Do("wait 2.7", "screen"));
			Assert.Equal("SwingState", hanging.state);
			var released = Player(run.Do("wait 0.2", "screen"));
			Assert.Equal("FreeFallState", released.state);
			Assert.True(Mathf.Abs(released.x - hanging.x) < 2f && released.y > 2f, hanging + " then " + released);
		}

		[Fact]
		public void AHeadBumpOnACeilingIsNotGround()
		{
			GameRun run = StartLevel();
			run.Do("key Space", "wait 3");
			Transform player = Object.FindObjectOfType<Player>().transform;
			var ceiling = new GameObject("Ceiling") { layer = LayerMask.NameToLayer(PhysicalLayers.SOLID) };
			ceiling.AddComponent<BoxCollider2D>().size = new Vector2(4f, 0.5f);
			// The ceiling sits 1 ahead of and 1.4 above the running player, so the next jump hits
			// it.
			ceiling.transform.position = player.position + new Vector3(1f, 1.4f, 0f);
			var grounded = new List<float>();
			// Each grounded event during the jump records the player's height; a height of 0.6 or
			// more would mean the ceiling hit counted as ground.
			player.GetComponent<CustomPlatformerBody>().GroundedEvents += status => { if (status) grounded.Add(player.position.y); };
			run.Do("key Space", "wait 1.5");
			Assert.True(grounded.Count > 0 && grounded.TrueForAll(y => y < 0.6f), "grounded at " + string.Join(", ", grounded));
		}

		// The swing's pendulum and the debug scene's copy at 30 frames a second, and a state-driven one right of its pivot,
		// recalculate to an end; a hook's speed wherever it is; a state-driven pendulum at its manager's speed.
		[Fact]
		public void PendulumsSwingOnAtThirtyFramesASecondHookAnywhereAndTakeTheirManagersSpeed()
		{
			new GameRun();
			// The swings run on a worker task with a 10 s limit, so a recalculation that never
			// ends fails the test instead of hanging it; Wait returns false on timeout.
			bool swung = System.Threading.Tasks.Task.Run(() =>
			{
				var pendulum = new OscillatoryPhysics.HarmonicPendulum(100f) { speed = 3f };
				var toy = new HarmonicPendulumTest(100f) { speed = 3f };
				pendulum.SetPivotPosition(Vector2.zero);
				toy.SetPivotPosition(Vector2.zero);
				pendulum.SetPendulumPosition(new Vector2(1f, -1f));
				toy.SetPendulumPosition(new Vector2(1f, -1f));
				pendulum.CalculateInputValues();
				toy.CalculateInputValues();
				// 300 steps of 1/30 s give each pendulum ten seconds of swing.
				for (int i = 0; i < 300; i++)
				{
					pendulum.Move(1f / 30f);
					toy.Move(1f / 30f);
				}
				// The body at (2, -5) hangs right of its pivot at the origin.
				new PendulumStateManager(new Vector2(2f, -5f), Vector2.zero, 80f, 0.1f, 1f).Move();
			}).Wait(10000);
			Assert.True(swung, "a recalculation never ends");

			var speeds = new Vector2[2];
			for (int i = 0; i < 2; i++)
			{
				// The second pair sits 100 units along x; equal speeds show HookTo's result
				// depends on the points' places relative to each other, not on where they are.
				Vector2 at = new Vector2(100f * i, 0f);
				var hook = new OscillatoryPhysics.Pendulum(1f, 8f);
				hook.HookTo(Vector2.zero, at, at + new Vector2(0f, 3f));
				// The first HookTo sets the hook up; the second's return value is the speed
				// compared.
				speeds[i] = hook.HookTo(new Vector2(3f, 0f), at + new Vector2(1f, 0f), at + new Vector2(3f, 3f));
			}
			Assert.Equal(speeds[0], speeds[1]);

			// The two managers differ only in their fourth argument, 0.1 against 0.5.
			var slow = new PendulumStateManager(new Vector2(-2f, -5f), Vector2.zero, 80f, 0.1f, 1f);
			var fast = new PendulumStateManager(new Vector2(-2f, -5f), Vector2.zero, 80f, 0.5f, 1f);
			for (int i = 0; i < 3; i++)
				Assert.Equal(i == 0, slow.Move() == fast.Move());
		}

		[Fact]
		public void ChannelsKeepTheirOwnScaledClocksAndTimersFireOnceOnTheirChannel()
		{
			new GameRun();
			// Reinitialize resets every channel's clock and scale before the Player scale is set.
			TimeManager.Reinitialize();
			TimeManager.SetScaleFor(TimeChannelType.Player, 0.5f);
			Engine.Run(1f);
			// At scale 0.5 one engine second adds 0.5 to Player while Default gets the full
			// second.
			Assert.Equal(0.5f, TimeManager.TimeSinceLevelLoad(TimeChannelType.Player), 2);
			Assert.Equal(1f, TimeManager.TimeSinceLevelLoad(TimeChannelType.Default), 2);
			Assert.Equal(Time.deltaTime * 0.5f, TimeManager.DeltaTime(TimeChannelType.Player), 5);
			TimeManager.SetScaleFor(TimeChannelType.Player, 1f);
			Engine.Run(1f);
			// Back at scale 1, another second brings Player to 0.5 + 1 = 1.5.
			Assert.Equal(1.5f, TimeManager.TimeSinceLevelLoad(TimeChannelType.Player), 2);

			Time.timeScale = 0f;
			Engine.Run(1f);
			// With Time.timeScale at 0 a third second leaves Default at 2 while its unscaled time
			// reaches 3.
			Assert.Equal(2f, TimeManager.TimeSinceLevelLoad(TimeChannelType.Default), 2);
			Assert.Equal(3f, TimeManager.UnscaledTime(TimeChannelType.Default), 2);
			Time.timeScale = 1f;

			var fired = new int[2];
			var first = new Counter(fired, 0);
			TimeManager.SetTimer(TimeChannelType.Trap, 1f, first.Tick);
			// A second timer set on the Trap channel leaves only one firing: over the 2.2 s below
			// the shared count ends at 1.
			TimeManager.SetTimer(TimeChannelType.Trap, 0.1f, first.Tick);
			// The UI timer repeats every 0.5 s; updated after each 0.55 s step it fires once per
			// update, four times in all.
			TimeManager.SetTimer(TimeChannelType.UI, 0.5f, new Counter(fired, 1).Tick, continuously: true);
			for (int i = 0; i < 4; i++)
			{
				Engine.Run(0.55f);
				TimeManager.UpdateTimer(TimeChannelType.Trap);
				TimeManager.UpdateTimer(TimeChannelType.UI);
				// NPC has no timer here, and its update must not disturb the others.
				TimeManager.UpdateTimer(TimeChannelType.NPC);
			}
			Assert.Equal(new[] { 1, 4 }, fired);

			// Reinitialize drops the repeating UI timer, so a later update adds nothing, and sets
			// the Player scale back to 1.
			TimeManager.Reinitialize();
			Engine.Run(1f);
			TimeManager.UpdateTimer(TimeChannelType.UI);
			Assert.Equal(4, fired[1]);
			Assert.Equal(1f, TimeManager.TimeScale(TimeChannelType.Player));
		}

		/// <summary>
		/// Keeps its tally in a slot of a shared array, so the test reads all counts after the
		/// delegates run.
		/// </summary>
		class Counter
		{
			readonly int[] _counts;
			readonly int _index;
			public Counter(int[] counts, int index) { _counts = counts; _index = index; }
			public void Tick() { _counts[_index]++; }
		}

		[Fact]
		public void ATimerFiresOnceAtItsLimitAndPausedTimeStillCounts()
		{
			new GameRun();
			int fired = 0;
			// A one-second timer on the Player channel; it checks the time only when TryTick is
			// called.
			var timer = new Timer(TimeChannelType.Player) { SetTimeLimit = 1f };
			timer.onTimeUp += () => fired++;
			timer.StartTimer();
			Engine.Run(0.5f);
			timer.TryTick();
			// After 0.5 s, 0.5 of the limit is left, to one decimal place.
			Assert.Equal(0.5f, timer.GetTimeRest, 1);
			Engine.Run(0.6f);
			timer.TryTick();
			// A second TryTick after time is up must not fire again.
			timer.TryTick();
			Assert.True(fired == 1 && timer.TimeUp && !timer.isTicking);

			timer.StartTimer();
			// While paused, TryTick does not fire though 1.5 s pass; those seconds still count, so
			// the first TryTick after Resume fires at once.
			timer.Pause();
			Engine.Run(1.5f);
			timer.TryTick();
			Assert.Equal(1, fired);
			timer.Resume();
			timer.TryTick();
			Assert.Equal(2, fired);
		}
	}
}
