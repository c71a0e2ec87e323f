/*
 * Process-wide score keeper holding a current set of per-type scores and bonuses that grows during
 * play, plus a stored snapshot of them. SaveScoreLocal copies current into stored, and
 * RestoreScoreLocal copies stored back. SaveScoreCloud turns the stored values, plus the current
 * common-collectable score, into coins and level score progress. Public members are static and
 * reach the single instance through GetInstance, and every assignment to CurrentScoreTotal
 * broadcasts a ScoreChanged message.
 */
using System.Collections.Generic;
using DataTransfer;
using UnityEngine;

using System;


public sealed class ScoreManager
{
	private static volatile ScoreManager _instance;
	private static object _syncRoot = new object();

	private Dictionary<ScoreType, float> _currentScoreDictionary;
	private Dictionary<ScoreType, float> _storedScoreDictionary;

	private Dictionary<ScoreType, Dictionary<ScoreType, float>> _currentBonusDictionary;
	private Dictionary<ScoreType, Dictionary<ScoreType, float>> _storedBonusDictionary;

	private Dictionary<ScoreType, float> _limitationsScoreDictionary;

	private float _currentScoreTotal;
	private float _storedScoreTotal;


	#region PUBLIC METHODS
	/// <summary>
	/// Double-checked locking: the volatile field lets the unlocked check see a fully published
	/// instance. _instance is assigned before Initialize, so the GetInstance calls inside
	/// Initialize return it instead of creating another.
	/// </summary>
	private static ScoreManager GetInstance()
	{
		if (_instance == null)
		{
			lock (_syncRoot)
			{
				if (_instance == null)
				{
					_instance = new ScoreManager();
					_instance.Initialize();
				}
			}
		}
		return _instance;
	}

	private void Initialize()
	{
		// Replaces every dictionary, the limits included, with a new empty one. It zeroes the
		// totals through the fields, bypassing the CurrentScoreTotal setter, so no ScoreChanged
		// message is sent.
		GetInstance()._currentScoreDictionary = new Dictionary<ScoreType, float>();
		GetInstance()._storedScoreDictionary = new Dictionary<ScoreType, float>();

		GetInstance()._currentBonusDictionary = new Dictionary<ScoreType, Dictionary<ScoreType, float>>();
		GetInstance()._storedBonusDictionary = new Dictionary<ScoreType, Dictionary<ScoreType, float>>();

		GetInstance()._limitationsScoreDictionary = new Dictionary<ScoreType, float>();

		GetInstance()._currentScoreTotal = 0;
		GetInstance()._storedScoreTotal = 0;
	}

	public static void Reinitialize()
	{
		GetInstance().Initialize();
	}

	/// <summary>
	/// Limits are the denominators for the percentage scores in SaveScoreCloud; a later call for
	/// the same type overwrites the earlier value.
	/// </summary>
	public static void SetLimit(ScoreType scoreType, int value)
	{
		var scoreManager = GetInstance();

		if (scoreManager._limitationsScoreDictionary.ContainsKey(scoreType))
		{
			scoreManager._limitationsScoreDictionary[scoreType] = value;
		}
		else
		{
			scoreManager._limitationsScoreDictionary.Add(scoreType, value);
		}
	}

	public static void Add(ScoreType scoreType, int value)
	{
		Add(scoreType, (float)value);
	}

	public static void Add(ScoreType scoreType, float value)
	{
		var scoreManager = GetInstance();

		if (scoreManager._currentScoreDictionary.ContainsKey(scoreType))
		{
			scoreManager._currentScoreDictionary[scoreType] += value;
		}
		else
		{
			scoreManager._currentScoreDictionary.Add(scoreType, value);
		}

		// The total is rebuilt from all types, and every assignment goes through the setter, so
		// one Add sends 1 + N ScoreChanged messages for N types. For example, with A=4 and B=2
		// after the update, the total passes through 0, 4, 6 in dictionary order.
		CurrentScoreTotal = 0;
		foreach (var sc in scoreManager._currentScoreDictionary.Keys)
		{
			CurrentScoreTotal += GetInstance()._currentScoreDictionary[sc];
		}
	}

	public static void AddBonus(ScoreType bonusTarget, ScoreType bonusType, float value)
	{
		var scoreManager = GetInstance();

		Dictionary<ScoreType, float> targetBonuses;
		// Bonuses accumulate per target and per bonus type; the same type added twice for one
		// target is summed, so 2 then 3 gives 5.
		if (scoreManager._currentBonusDictionary.ContainsKey(bonusTarget))
		{
			scoreManager._currentBonusDictionary.TryGetValue(bonusTarget, out targetBonuses);
			if (targetBonuses.ContainsKey(bonusType))
			{
				targetBonuses[bonusType] += value;
			}
			else
			{
				targetBonuses.Add(bonusType, value);
			}
			scoreManager._currentBonusDictionary[bonusTarget] = targetBonuses;
		}
		else
		{
			targetBonuses = new Dictionary<ScoreType, float>();
			targetBonuses.Add(bonusType, value);
			scoreManager._currentBonusDictionary.Add(bonusTarget, targetBonuses);
		}
	}

	public static void SaveScoreCloud()
	{
		// Coins use the current common-collectable score but the stored bonuses; Mathf.RoundToInt
		// turns 12.4 + 3 = 15.4 into 15.
		var coins = GetCurrentScoreByType(ScoreType.CommonCollectable) + StoredBonusesTotal;
		GameRoot.Grow.AddCurrency(Mathf.RoundToInt(coins));

		ScoreManager scoreManager = GetInstance();
		LevelInfo levelInfo = GameRoot.Grow.levelUpManager.GetCurrentWorldInfo().GetCurrentLevelInfo();

		var level = GameRoot.Grow.levelUpManager.GetCurrentLevel();
		Dictionary<string, Soomla.Levelup.Score> scores = level.Scores;

		Soomla.Levelup.Score score;

		float totalValue;
		float limit = 0;

		// ApplyBonuses adds the stored bonuses into _storedScoreDictionary in place. The
		// percentages below therefore include them, and each call of this method adds them again.
		scoreManager.ApplyBonuses();

		scoreManager._limitationsScoreDictionary.TryGetValue(ScoreType.CommonCollectable, out limit);
		scoreManager._storedScoreDictionary.TryGetValue(ScoreType.CommonCollectable, out totalValue);
		// Progress is a percentage of the limit: 15 stored against a limit of 20 gives 75.
		totalValue = totalValue / limit * 100;
		score = scores[levelInfo.GetCoinsScoreId()];
		scoreManager.CheckScoreComplete(score, totalValue);

		totalValue = 0;
		limit = 0;

		scoreManager._limitationsScoreDictionary.TryGetValue(ScoreType.RareCollectable, out limit);
		scoreManager._storedScoreDictionary.TryGetValue(ScoreType.RareCollectable, out totalValue);
		totalValue = totalValue / limit * 100;
		score = scores[levelInfo.GetRareItemScoreId()];
		scoreManager.CheckScoreComplete(score, totalValue);

		// This indexer requires a stored PowerUpUse entry. Each use costs 100 points, so 0 uses
		// give 100 and 1 use gives 0.
		totalValue = scoreManager._storedScoreDictionary[ScoreType.PowerUpUse];
		totalValue = 100 - (totalValue * 100);
		score = scores[levelInfo.GetPowerupScoreId()];
		scoreManager.CheckScoreComplete(score, totalValue);

        totalValue = 0;
		scoreManager._storedScoreDictionary.TryGetValue(ScoreType.Revive, out totalValue);
		// Revives use the same scale: 0 revives give 100 and 2 give -100.
		totalValue = 100 - (totalValue * 100);

		score = scores[levelInfo.GetReviveScoreId()];
		scoreManager.CheckScoreComplete(score, totalValue);
	}

	void CheckScoreComplete(Soomla.Levelup.Score score, float value)
	{
		// A score whose record is already 100 is left untouched. Otherwise the value is added, and
		// the unlock event is sent only when the temporary score lands on 100 within
		// Mathf.Epsilon.
		if (Math.Abs(score.Record - 100) > Mathf.Epsilon)
		{
			score.Inc(value);
			if(Math.Abs(score.GetTempScore() - 100) < Mathf.Epsilon)
			{
				GetInstance().SendAchievementUnlockAnalytics(score);
			}
		}
	}

	void SendAchievementUnlockAnalytics(Soomla.Levelup.Score score)
	{
		string eventName = DataType.AchievementUnlocked.ToString();
		Dictionary<string, object> fields = new Dictionary<string, object>();
		
		fields.Add(Prefs.ACHIEVEMENT, score.Name);
		fields.Add(Prefs.LEVEL_ID, GameRoot.Level.GetCurrentLevel().Name);
		
		AnalyticsManager.SendEvent(eventName, fields);
	}

	void ApplyBonuses()
	{
		var scoreManager = GetInstance();
		// Bonuses whose target has no stored score are skipped here, though StoredBonusesTotal
		// still counts them.
		foreach (ScoreType keyTarget in scoreManager._storedBonusDictionary.Keys)
		{
			if (scoreManager._storedScoreDictionary.ContainsKey(keyTarget))
			{
				foreach (ScoreType keyType in scoreManager._storedBonusDictionary[keyTarget].Keys)
				{
					scoreManager._storedScoreDictionary[keyTarget] += scoreManager._storedBonusDictionary[keyTarget][keyType];
				}
			}
		}
	}

	public static void SaveScoreLocal()
	{
		var scoreManager = GetInstance();
		scoreManager._storedScoreDictionary.Clear();
		scoreManager._storedScoreTotal = 0;

		foreach (ScoreType key in scoreManager._currentScoreDictionary.Keys)
		{
			scoreManager._storedScoreDictionary.Add(key, scoreManager._currentScoreDictionary[key]);
			scoreManager._storedScoreTotal += scoreManager._currentScoreDictionary[key];
		}

		scoreManager._storedBonusDictionary.Clear();
		foreach (ScoreType key in scoreManager._currentBonusDictionary.Keys)
		{
			// Each inner bonus dictionary is copied, so later AddBonus calls on the current set do
			// not change the snapshot.
			scoreManager._storedBonusDictionary.Add(key, new Dictionary<ScoreType, float>(scoreManager._currentBonusDictionary[key]));
		}
	}

	/// <summary>
	/// Restore stored score to current score.
	/// Use when player fail
	/// </summary>
	public static void RestoreScoreLocal()
	{
		var scoreManager = GetInstance();
		scoreManager._currentScoreDictionary.Clear();
		// This assignment goes through the setter, so restoring sends one ScoreChanged message.
		CurrentScoreTotal = scoreManager._storedScoreTotal;
		foreach (ScoreType key in scoreManager._storedScoreDictionary.Keys)
		{
			scoreManager._currentScoreDictionary.Add(key, scoreManager._storedScoreDictionary[key]);
		}

		scoreManager._currentBonusDictionary.Clear();
		foreach (ScoreType key in scoreManager._storedBonusDictionary.Keys)
		{
			scoreManager._currentBonusDictionary.Add(key, new Dictionary<ScoreType, float>(scoreManager._storedBonusDictionary[key]));
		}

	}

	public static float GetCurrentScoreByType(ScoreType scoreType)
	{
		float result = 0;
		// TryGetValue leaves 0 for an absent key, so a missing score or limit reads as 0.
		GetInstance()._currentScoreDictionary.TryGetValue(scoreType, out result);
		return result;
	}

	public static float GetStoredScoreByType(ScoreType scoreType)
	{
		float result = 0;
		GetInstance()._storedScoreDictionary.TryGetValue(scoreType, out result);
		return result;
	}

	public  static float GetScoreLimit(ScoreType scoreType)
	{
		var scoreManager = GetInstance();
		float limit = 0;
		scoreManager._limitationsScoreDictionary.TryGetValue(scoreType, out limit);
		return limit;
	}

	public static float CurrentScoreTotal
	{
		get
		{
			return GetInstance()._currentScoreTotal;
		} private set
		{
			GetInstance()._currentScoreTotal = value;
			DataRouter.SendData(DataType.ScoreChanged, true);
		}
	}

	public static float StoredBonusesTotal
	{
		get
		{
			var scoreManager = GetInstance();
			float result = 0;
			foreach (ScoreType targetKey in scoreManager._storedBonusDictionary.Keys)
			{
				foreach (ScoreType typeKey in scoreManager._storedBonusDictionary[targetKey].Keys)
				{
					result += scoreManager._storedBonusDictionary[targetKey][typeKey];
				}
			}

			return result;
		}
	}

	public static void Clear()
	{
		// Drops all scores, bonuses and limits without sending a ScoreChanged message.
		Reinitialize();
	}
	#endregion
}
