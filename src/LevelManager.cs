/*
 * Builds the LevelUp world tree from the WorldInfo and LevelInfo data set in the inspector, then
 * answers queries about that tree and edits its progress. InitLevelUp must run first. It creates
 * the root in _initialWorld, adds one inner World per enabled WorldInfo and one Level per usable
 * LevelInfo, chains their completion gates and subscribes the level-end handler. Most other
 * methods walk this tree (root, then worlds, then levels) by position and cast each world's
 * children to Level. The selection methods store the chosen WorldInfo and Level, and several
 * queries search only inside the selected world, so SelectWorld must be called before them.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Levelup;
using DataTransfer;
using System;

public class LevelManager : MonoBehaviour, IDataObserver
{
	/// <summary>
	/// InitLevelUp turns this list into the world tree, and its order sets both the world order and
	/// the gate chain.
	/// </summary>
	public List<WorldInfo> worlds;

	/// <summary>
	/// Root of the tree, set by InitLevelUp and read by most queries.
	/// </summary>
	private World _initialWorld;
	private World _selectedWorld;
	private Level _selectedLevel;
	private WorldInfo _selectedWorldInfo;
	private LevelInfo _selectedLevelInfo;

	/// <summary>
	/// Adds one inner World per enabled entry to inputWorld and returns inputWorld. Each gate gets
	/// the ID of the world added just before it, and the first gets an empty string, so disabled
	/// entries drop out of the chain: with worlds A, disabled B and C, C's gate points at A.
	/// </summary>
	private World InitWorlds(World inputWorld, List<WorldInfo> inputWorlds)
	{
		World currentWorld = inputWorld;
		string gateParentID = string.Empty;

		for (int i = 0; i < inputWorlds.Count; i++) 
		{
			WorldInfo worldInfo = inputWorlds [i];

			if (!worldInfo.enabled)
				continue;

			WorldCompletionGate gate = new WorldCompletionGate (worldInfo.GetWorldCompleteGateId (), gateParentID);
			World world = new World (worldInfo.GetId());

			world.Name = worldInfo.name;
			world.Gate = gate;

			if (worldInfo.unlocked && worldInfo.enabled)
				world.Gate.ForceOpen (true);

			gateParentID = world.ID;

			// Levels are added before the completion check below, because a world with no levels
			// counts as complete.
			world = InitLevels (world, worldInfo, worldInfo.levels);

			currentWorld.AddInnerWorld (world);
			// This looks the world up through _initialWorld, so it finds the new world only
			// because InitLevelUp assigns the root to that field before calling InitWorlds.
			CheckWorldCompletionById (world.ID);
		}

		return currentWorld;
	}

	/// <summary>
	/// Adds a Level for each entry that is active and has a prefab, chains their gates the same way
	/// InitWorlds does, and returns the same world.
	/// </summary>
	private World InitLevels(World world, WorldInfo worldInfo, List<LevelInfo> inputLevels)
	{
		World currentWorld = world;
		string gateParentID = string.Empty;

		for (int i = 0; i < inputLevels.Count; i++) 
		{
			LevelInfo levelInfo = inputLevels [i];

			if (!levelInfo.active || levelInfo.levelPrefab == null)
				continue;

			levelInfo.SetWorld (world);
			// The name joins the world and level indexes, so world index 2 and level index 3 give
			// "2-3".
			levelInfo.name = worldInfo.index + "-" + levelInfo.index;

			WorldCompletionGate gate = new WorldCompletionGate (levelInfo.GetWorldCompleteGateId(), gateParentID);

			// Each of the four scores ranges from 0 to 100. They are attached only when trackScore
			// is set, so the score queries below find nothing for untracked levels.
			RangeScore coinsScore = new RangeScore(levelInfo.GetCoinsScoreId(), Prefs.SCORE_COINS_PREFIX, true, new RangeScore.SRange(0, 100));
			RangeScore rareItemScore = new RangeScore(levelInfo.GetRareItemScoreId(), Prefs.SCORE_RARE_PREFIX, true, new RangeScore.SRange(0, 100));
			RangeScore reviveScore = new RangeScore(levelInfo.GetReviveScoreId(), Prefs.SCORE_REVIVE_PREFIX, true, new RangeScore.SRange(0, 100));
			RangeScore powerupScore = new RangeScore(levelInfo.GetPowerupScoreId(), Prefs.SCORE_NO_POWERUP_PREFIX, true, new RangeScore.SRange(0, 100));

			Level level = new Level (levelInfo.GetId());

			level.Name = levelInfo.name;
			level.Gate = gate;

			if (levelInfo.trackScore)
			{
				level.AddScore (coinsScore);
				level.AddScore (rareItemScore);
				level.AddScore (reviveScore);
				level.AddScore (powerupScore);
			}

			if (levelInfo.unlocked)
				level.Gate.ForceOpen (true);

			gateParentID = level.ID;

			currentWorld.AddInnerWorld (level);
			Debug.Log(level.Name + " " + level.ID + " intitalized!");
		}

		return currentWorld;
	}

	/// <summary>
	/// Builds the tree, hands it to SoomlaLevelUp, marks the worlds whose levels are all complete
	/// and subscribes OnLevelEnd. The handler is removed before it is added so that only one
	/// subscription remains when this runs again, as it does from ClearProgress.
	/// </summary>
	public void InitLevelUp()
	{
		// Must be assigned before InitWorlds runs, because its completion checks look worlds up
		// through this field.
		_initialWorld = new World ("LevelUpInitialWorld");

		_initialWorld = InitWorlds (_initialWorld, worlds);

		SoomlaLevelUp.InitialWorld = _initialWorld;
		SoomlaLevelUp.Initialize(SoomlaLevelUp.InitialWorld);

		CheckTotalWorldCompletion ();
		LevelUpEvents.OnLevelEnded -= new Action<Level>(OnLevelEnd);
		LevelUpEvents.OnLevelEnded += new Action<Level>(OnLevelEnd);
	}

	/// <summary>
	/// Marks the world with the given ID complete when every one of its levels is complete. It
	/// returns at the first incomplete level and never clears the flag, and a world with no levels
	/// is marked complete.
	/// </summary>
	public void CheckWorldCompletionById(string worldId)
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);
		
			if (world.ID == worldId) 
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					if(!innerLevel.IsCompleted())
					{
						return;
					}
				}

				world.SetCompleted(true);
			}
		}
	}

	/// <summary>
	/// Runs the same test over every world, but only ever sets completion, so a world already
	/// marked stays marked.
	/// </summary>
	public void CheckTotalWorldCompletion()
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);
			bool completed = true;
		
			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				if(!innerLevel.IsCompleted())
				{
					completed = false;
				}
			}

			if (completed)
				world.SetCompleted(true);
		}
	}

	/// <summary>
	/// Deletes every PlayerPrefs key, not only the progress keys, then rebuilds the tree from the
	/// inspector lists.
	/// </summary>
	public void ClearProgress()
	{
		PlayerPrefs.DeleteAll();
		InitLevelUp ();
	}

	/// <summary>
	/// Selects the first WorldInfo with a matching ID; when nothing matches, the previous selection
	/// stays.
	/// </summary>
	public void SelectWorld(string id)
	{
		for (int i = 0; i < worlds.Count; i++) 
		{
			WorldInfo world = worlds [i];

			if (world.GetId() == id) 
			{
				_selectedWorldInfo = world;
				break;
			}
		}
	}

	/// <summary>
	/// Works like the ID overload but matches on the world's CustomItemType.
	/// </summary>
	public void SelectWorld(CustomItemType type)
	{
		for (int i = 0; i < worlds.Count; i++) 
		{
			WorldInfo world = worlds [i];

			if (world.type == type) 
			{
				_selectedWorldInfo = world;
				break;
			}
		}
	}

	/// <summary>
	/// Searches the inspector list in order and returns null when no ID matches.
	/// </summary>
	public WorldInfo GetWorldInfo(string id)
	{
		for (int i = 0; i < worlds.Count; i++) 
		{
			WorldInfo world = worlds [i];

			if (world.GetId() == id) 
			{
				return world;
			}
		}

		return null;
	}

	/// <summary>
	/// Needs a selected world. It tells the WorldInfo which level is selected, then stores the
	/// matching Level from the selected world; if none matches, _selectedLevel keeps its earlier
	/// value.
	/// </summary>
	public void SelectLevel(string id)
	{
		_selectedWorldInfo.SelectLevel (id);

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			if (world.ID == _selectedWorldInfo.GetId())
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					if (innerLevel.ID == id) 
					{
						_selectedLevel = innerLevel;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// The index is first turned into an ID through the selected WorldInfo, and that ID is then
	/// matched as in the ID overload.
	/// </summary>
	public void SelectLevel(int index)
	{
		_selectedWorldInfo.SelectLevel (index);

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			if (world.ID == _selectedWorldInfo.GetId())
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					if (innerLevel.ID == _selectedWorldInfo.GetLevelInfoByIndex(index).GetId()) 
					{
						_selectedLevel = innerLevel;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Also clears the world's own level selection, but _selectedLevel is left as it was, so
	/// GetCurrentLevel still returns it.
	/// </summary>
	public void UnselectWorld()
	{
		if (_selectedWorldInfo != null) 
		{
			_selectedWorldInfo.UnselectLevel ();
			_selectedWorldInfo = null;
		}
	}

	/// <summary>
	/// Searches only the selected world, so a level that belongs to another world gives null. Needs
	/// a selected world.
	/// </summary>
	public Level GetLevelById(string id)
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			if (world.ID == _selectedWorldInfo.GetId())
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					if (innerLevel.ID == id) 
					{
						return innerLevel;
					}
				}
			}
		}

		return null;
	}

	public WorldInfo GetCurrentWorldInfo()
	{
		return _selectedWorldInfo;
	}

	public List<World> GetGameWorlds()
	{
		List<World> gameWorlds = new List<World> ();

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			gameWorlds.Add (_initialWorld.GetInnerWorldAt (i));
		}

		return gameWorlds;
	}

	/// <summary>
	/// Returns the selected world's levels in tree order, or an empty list when that world's ID is
	/// not in the tree.
	/// </summary>
	public List<Level> GetWorldLevels()
	{
		List<Level> gameLevels = new List<Level> ();

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			if (world.ID == _selectedWorldInfo.GetId()) 
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					gameLevels.Add (innerLevel);
				}

				break;
			}
		}

		return gameLevels;
	}

	public Level GetCurrentLevel()
	{
		return _selectedLevel;
	}

	/// <summary>
	/// Looks for the level that follows the current one in the selected world. The result starts as
	/// the current level, so that level comes back when no match is found.
	/// </summary>
	public Level GetNextLevel()
	{
		Level nextLevel = _selectedLevel;

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			if (world.ID == _selectedWorldInfo.GetId()) 
			{
				for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
				{
					Level innerLevel = (Level)world.GetInnerWorldAt (j);

					if (innerLevel.ID == _selectedLevel.ID && (Level)world.GetInnerWorldAt(j+1) != null) 
					{
						nextLevel = (Level)world.GetInnerWorldAt(j+1);

						break;
					}
				}
			}
		}

		return nextLevel;
	}

	/// <summary>
	/// Both counts come from SoomlaLevelUp and cover the tree it was given in InitLevelUp.
	/// </summary>
	public int GetTotalLevels
	{
		get {
			return SoomlaLevelUp.GetLevelCount ();
		}
	}

	public int GetCompletedLevels
	{
		get {
			return SoomlaLevelUp.GetCompletedLevelCount ();
		}
	}

	/// <summary>
	/// Sends the ID of each level that ends to the DataRouter as LevelEnd data.
	/// </summary>
	public void OnLevelEnd(Soomla.Levelup.Level level)
	{
		DataRouter.SendData (DataType.LevelEnd, level.ID);
	}

	/// <summary>
	/// Marks every level incomplete and resets its scores, then deletes all PlayerPrefs keys.
	/// Unlike ClearProgress, it keeps the existing tree.
	/// </summary>
	public void ResetProgress()
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);
			
			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				innerLevel.SetCompleted (false);
				innerLevel.ResetScores (true);
			}
		}

		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// Counts the levels that hold a score for the given key, which are the levels built with
	/// trackScore; each level counts once. Every world in the tree needs a WorldInfo with its ID.
	/// </summary>
	public int GetTotalScoreAvailable(string scorePostfix)
	{
		int totalScore = 0;

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			WorldInfo worldInfo = GetWorldInfo (world.ID);

			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				LevelInfo levelInfo = worldInfo.GetLevelInfoById (innerLevel.ID);
	
				Score score = null;
				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (scorePostfix), out score);

				if (score != null) 
				{
					totalScore ++;
				}
			}
		}

		return totalScore;
	}

	/// <summary>
	/// Counts the levels whose score for the key has a record of exactly 100, the top of the range
	/// set in InitLevels.
	/// </summary>
	public int GetTotalScoresUnlocked(string scorePostfix)
	{
		int totalScore = 0;

		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			WorldInfo worldInfo = GetWorldInfo (world.ID);

			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				LevelInfo levelInfo = worldInfo.GetLevelInfoById (innerLevel.ID);

				Score score = null;
				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (scorePostfix), out score);

				if (score != null && score.Record == 100) 
				{
					totalScore ++;
				}
			}
		}

		return totalScore;
	}

	/// <summary>
	/// Gives every level a coins score of 100 by running it as a started and completed play: Start,
	/// then the increment, then End(true). Ending each level also raises the level-ended event, so
	/// OnLevelEnd fires once for every level.
	/// </summary>
	public void UnlockCoinsScore()
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			WorldInfo worldInfo = GetWorldInfo (world.ID);

			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				LevelInfo levelInfo = worldInfo.GetLevelInfoById (innerLevel.ID);

				innerLevel.Start ();

				Score score = null;
				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (Prefs.SCORE_COINS_PREFIX), out score);

				if (score != null) 
				{
					score.Inc (100);
				}

				innerLevel.End (true);
			}
		}
	}

	/// <summary>
	/// Does what UnlockCoinsScore does for all four score keys. One score variable is reused, and
	/// each TryGetValue overwrites it, setting it to null when the key is missing.
	/// </summary>
	public void UnlockAllScore()
	{
		for (int i = 0; i < _initialWorld.InnerWorldsMap.Values.Count; i++) 
		{
			World world = _initialWorld.GetInnerWorldAt (i);

			WorldInfo worldInfo = GetWorldInfo (world.ID);

			for (int j = 0; j < world.InnerWorldsMap.Values.Count; j++) 
			{
				Level innerLevel = (Level)world.GetInnerWorldAt (j);

				LevelInfo levelInfo = worldInfo.GetLevelInfoById (innerLevel.ID);

				innerLevel.Start ();

				Score score = null;
				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (Prefs.SCORE_COINS_PREFIX), out score);

				if (score != null) 
				{
					score.Inc (100);
				}

				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (Prefs.SCORE_RARE_PREFIX), out score);

				if (score != null) 
				{
					score.Inc (100);
				}

				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (Prefs.SCORE_NO_POWERUP_PREFIX), out score);

				if (score != null) 
				{
					score.Inc (100);
				}

				innerLevel.Scores.TryGetValue (levelInfo.GetScoreId (Prefs.SCORE_REVIVE_PREFIX), out score);

				if (score != null) 
				{
					score.Inc (100);
				}

				innerLevel.End (true);
			}
		}
	}
}
