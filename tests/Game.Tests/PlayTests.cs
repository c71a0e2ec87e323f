using System.Globalization;
using System.Text.RegularExpressions;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
	public class PlayTests
	{
		// Level 1 started as the menu does it (world and level selected, then the game state).
		static GameRun StartLevel(int level = 0)
		{
			var run = new GameRun();
			GameRoot.Level.SelectWorld(CustomItemType.JungleWorld);
			GameRoot.Level.SelectLevel(level);
			GameRoot.GoToState(StateEnum.GameState);
			run.Do("wait 0.5");
			return run;
		}

		// The player line of `screen`: state, x, y, coins.
		static (string state, float x, float y, int coins) Player(string screen)
		{
			Match m = Regex.Match(screen, @"player: (\w+) at \((-?[\d.]+), (-?[\d.]+)\) coins (\d+)");
			Assert.True(m.Success, screen);
			return (m.Groups[1].Value, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
				float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[4].Value));
		}

		[Fact]
		public void SpaceSkipsThePowerChoiceThenThePlayerRunsCollectsCoinsAndJumps()
		{
			GameRun run = StartLevel();
			string start = run.Do("screen");
			Assert.Contains("PowerupSelectScreen", start);
			Assert.Equal("PrestartState", Player(start).state);

			string off = run.Do("key Space", "screen");
			Assert.Contains("PowerUpsList", off);
			Assert.Matches("PushOffState|FreeFallState", Player(off).state);

			var running = Player(run.Do("wait 1.5", "screen"));
			Assert.Equal("FreeRunState", running.state);
			Assert.True(running.x > 3f, "ran right: " + running.x);
			Assert.True(running.coins >= 1, "coins: " + running.coins);

			var jump = Player(run.Do("key Space", "wait 0.2", "screen"));
			Assert.Equal("FreeFallState", jump.state);
			Assert.True(jump.y > running.y + 0.5f, "jumped: " + jump.y);
			Assert.Equal("FreeRunState", Player(run.Do("wait 1", "screen")).state);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
