using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using DataTransfer;
using GameHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// A run of the game through the host, as `dotnet run --project host` makes it, on a data folder that
	// starts empty for each test unless the test goes on from the previous run.
	public class GameRun
	{
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

		readonly StringWriter _output = new StringWriter();
		public readonly Session Session;

		public GameRun(bool freshData = true)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			if (freshData && Directory.Exists(DataDir))
				Directory.Delete(DataDir, true);
			Directory.CreateDirectory(DataDir);
			FreshProcess();
			Session = new Session(_output);
			Session.Start();
		}

		// One process runs every test: what a new process starts without, static subscribers among them, is
		// cleared as a new start of the host would find it.
		static void FreshProcess()
		{
			foreach (Type type in new[] { typeof(Soomla.Store.StoreEvents), typeof(Soomla.Levelup.LevelUpEvents), typeof(Soomla.Profile.ProfileEvents) })
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					if (typeof(Delegate).IsAssignableFrom(field.FieldType))
						field.SetValue(null, null);
			foreach (Type type in new[] { typeof(DataRouter), typeof(ScoreManager), typeof(TimeManager) })
				type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		// What DashboardState's exit does with a completed level: Soomla's Level.End (heard by the LevelManager) and the
		// world's completion check; only a precondition of the Ice levels' tests.
		public static void CompleteLevel(int world, int index)
		{
			GameRoot.Level.SelectWorld(GameRoot.Level.worlds[world].GetId());
			GameRoot.Level.SelectLevel(index);
			Soomla.Levelup.Level level = GameRoot.Level.GetCurrentLevel();
			Assert.True(level.Start());
			level.End(true);
			GameRoot.Level.CheckWorldCompletionById(GameRoot.Level.worlds[world].GetId());
			GameRoot.Level.UnselectWorld();
		}

		// Level 1 from the menu, played by the bot to the dashboard (every coin and the rare item) and left for the level map.
		public void PlayFirstLevel()
		{
			Do("click PlayButton", "click WorldButton", "click LevelButton(Clone)#1", "click StartLevelButton", "wait 0.5", "key Space", "key B");
			Assert.Contains("screens: Dashboard", WaitFor("screens: Dashboard", 120));
			Do("click DashboardExitButton");
		}

		// A fresh run with world 0 complete, started from the menu in world 1's level of that name (Scenes.IceLevels).
		public static GameRun AtIceLevel(string name)
		{
			var run = new GameRun();
			CompleteLevel(0, 0);
			CompleteLevel(0, 1);
			run.Do("click PlayButton", "click IceWorldButton", "click LevelButton(Clone)#" + (Array.IndexOf(Scenes.IceLevels, name) + 1),
				"click StartLevelButton", "wait 1");
			return run;
		}

		// The player line of `screen`: state, position, coins and durability.
		public static (string state, float x, float y, int coins, float durability) Player(string screen)
		{
			Match m = Regex.Match(screen, @"player: (\w+) at \((-?[\d.]+), (-?[\d.]+)\) coins (\d+) durability (-?[\d.]+)");
			Assert.True(m.Success, screen);
			Func<int, float> number = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
			return (m.Groups[1].Value, number(2), number(3), int.Parse(m.Groups[4].Value), number(5));
		}

		public string Output
		{
			get { return _output.ToString(); }
		}

		// Runs the typed commands and returns what they printed.
		public string Do(params string[] commands)
		{
			int start = _output.GetStringBuilder().Length;
			foreach (string command in commands)
				Session.Execute(command);
			return _output.ToString().Substring(start);
		}

		// Runs the game half a second at a time until `screen` shows the text, at most for the given seconds;
		// returns the last screen.
		public string WaitFor(string text, float seconds)
		{
			string screen = Session.Screen();
			for (float waited = 0f; !screen.Contains(text) && waited < seconds; waited += 0.5f)
			{
				Session.Execute("wait 0.5");
				screen = Session.Screen();
			}
			return screen;
		}
	}
}
