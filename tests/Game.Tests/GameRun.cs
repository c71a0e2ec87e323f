using System;
using System.IO;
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
			DataRouter.Reinitialize();
			Session = new Session(_output);
			Session.Start();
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
	}
}
