// Stand-in for Soomla LevelUp: worlds, levels, gates and scores, with completion, gates and records kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Levelup
{
	// PlayerPrefs keys: "soomla.world.<id>.completed", "soomla.gate.<id>.open" (1 = yes), "soomla.score.<id>.record" (float).
	public static class SoomlaLevelUp
	{
		private static readonly Dictionary<string, World> _worlds = new Dictionary<string, World>();

		public static World InitialWorld { get; set; }

		public static void Initialize(World initialWorld)
		{
			InitialWorld = initialWorld;
			_worlds.Clear();
			Register(initialWorld);
		}

		public static int GetLevelCount()
		{
			return CountLevels(InitialWorld, false);
		}

		public static int GetCompletedLevelCount()
		{
			return CountLevels(InitialWorld, true);
		}

		internal static World GetWorld(string id)
		{
			World world;
			_worlds.TryGetValue(id, out world);
			return world;
		}

		private static void Register(World world)
		{
			_worlds[world.ID] = world;
			foreach (World inner in world.InnerWorldsMap.Values)
			{
				Register(inner);
			}
		}

		private static int CountLevels(World world, bool completedOnly)
		{
			int count = world is Level && (!completedOnly || world.IsCompleted()) ? 1 : 0;
			foreach (World inner in world.InnerWorldsMap.Values)
			{
				count += CountLevels(inner, completedOnly);
			}
			return count;
		}
	}

	public static class LevelUpEvents
	{
		public static System.Action<Level> OnLevelEnded;
	}

	public class World
	{
		private readonly List<World> _innerWorlds = new List<World>();

		public string ID { get; private set; }
		public string Name { get; set; }
		public Gate Gate { get; set; }
		public Dictionary<string, World> InnerWorldsMap { get; private set; }
		public Dictionary<string, Score> Scores { get; private set; }

		public World(string id)
		{
			ID = id;
			InnerWorldsMap = new Dictionary<string, World>();
			Scores = new Dictionary<string, Score>();
		}

		public void AddInnerWorld(World world)
		{
			InnerWorldsMap[world.ID] = world;
			_innerWorlds.Add(world);
		}

		public World GetInnerWorldAt(int index)
		{
			return index >= 0 && index < _innerWorlds.Count ? _innerWorlds[index] : null;
		}

		public void AddScore(Score score)
		{
			Scores[score.ID] = score;
		}

		public void ResetScores(bool save)
		{
			foreach (Score score in Scores.Values)
			{
				score.Reset(save);
			}
		}

		public bool CanStart()
		{
			return Gate == null || Gate.IsOpen();
		}

		public bool IsCompleted()
		{
			return PlayerPrefs.GetInt("soomla.world." + ID + ".completed") == 1;
		}

		public void SetCompleted(bool completed)
		{
			// This only stores the flag; Soomla also raises a world-completed event here, and this
			// stub raises none.
			PlayerPrefs.SetInt("soomla.world." + ID + ".completed", completed ? 1 : 0);
		}
	}

	public class Level : World
	{
		/// <summary>
		/// There is no paused state here; Soomla's Level also has Paused, with Pause and Resume.
		/// </summary>
		public enum LevelState
		{
			Idle,
			Running,
			Ended,
			Completed
		}

		public LevelState State { get; private set; }

		public Level(string id) : base(id)
		{
			State = LevelState.Idle;
		}

		public bool Start()
		{
			if (!CanStart())
			{
				return false;
			}
			ResetScores(false);
			// No started event is raised here, unlike Soomla, whose Start fires
			// LevelUpEvents.OnLevelStarted.
			State = LevelState.Running;
			return true;
		}

		// Ends a running level; when completed, the level is marked completed and each score's record is kept.
		public void End(bool completed)
		{
			if (State != LevelState.Running)
			{
				return;
			}
			State = completed ? LevelState.Completed : LevelState.Ended;
			if (completed)
			{
				foreach (Score score in Scores.Values)
				{
					score.SaveRecord();
				}
				SetCompleted(true);
			}
			if (LevelUpEvents.OnLevelEnded != null)
			{
				LevelUpEvents.OnLevelEnded(this);
			}
		}
	}

	// A gate is open once forced open, or when it can open (for a WorldCompletionGate: its world is completed).
	public abstract class Gate
	{
		internal string ID { get; private set; }

		protected Gate(string id)
		{
			ID = id;
		}

		public void ForceOpen(bool open)
		{
			PlayerPrefs.SetInt("soomla.gate." + ID + ".open", open ? 1 : 0);
		}

		internal bool IsOpen()
		{
			// The gate also counts as open while CanOpen holds, even with nothing stored; Soomla's
			// IsOpen reads only the stored flag, which its gates set once they open.
			return PlayerPrefs.GetInt("soomla.gate." + ID + ".open") == 1 || CanOpen();
		}

		protected abstract bool CanOpen();
	}

	public class WorldCompletionGate : Gate
	{
		internal string AssociatedWorldId { get; private set; }

		public WorldCompletionGate(string id, string associatedWorldId) : base(id)
		{
			AssociatedWorldId = associatedWorldId;
		}

		protected override bool CanOpen()
		{
			World world = SoomlaLevelUp.GetWorld(AssociatedWorldId);
			return world != null && world.IsCompleted();
		}
	}

	// The temp score is the running value of a level play; the record is the best value kept when a level is completed.
	public class Score
	{
		private double _tempScore;

		public string ID { get; private set; }
		public string Name { get; private set; }
		internal bool HigherBetter { get; private set; }

		protected readonly double StartValue;

		protected Score(string id, string name, bool higherBetter, double startValue)
		{
			ID = id;
			Name = name;
			HigherBetter = higherBetter;
			StartValue = startValue;
			_tempScore = startValue;
		}

		public double Record
		{
			get
			{
				string key = "soomla.score." + ID + ".record";
				return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : StartValue;
			}
		}

		public double GetTempScore()
		{
			return _tempScore;
		}

		public void Inc(double amount)
		{
			_tempScore = Clamp(_tempScore + amount);
		}

		internal void Reset(bool save)
		{
			if (save)
			{
				SaveRecord();
			}
			_tempScore = StartValue;
		}

		internal void SaveRecord()
		{
			double record = Record;
			if (HigherBetter ? _tempScore > record : _tempScore < record)
			{
				PlayerPrefs.SetFloat("soomla.score." + ID + ".record", (float)_tempScore);
			}
		}

		protected virtual double Clamp(double value)
		{
			return value;
		}
	}

	public class RangeScore : Score
	{
		public struct SRange
		{
			internal double Low;
			internal double High;

			public SRange(double low, double high)
			{
				Low = low;
				High = high;
			}
		}

		internal SRange Range { get; private set; }

		public RangeScore(string id, string name, bool higherBetter, SRange range)
			: base(id, name, higherBetter, higherBetter ? range.Low : range.High)
		{
			Range = range;
		}

		protected override double Clamp(double value)
		{
			return System.Math.Min(Range.High, System.Math.Max(Range.Low, value));
		}
	}
}
