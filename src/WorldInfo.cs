/*
 * A serializable world description that holds its levels and playlist. Its ids are built from
 * WORLD_PREFIX and the index, with Prefs suffixes for the score and gate keys. It tracks one
 * selected level. Selection and lookup by id or index skip levels whose active flag is false and
 * return the first match in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla.Levelup;

[Serializable]
public class WorldInfo {

    public float pointsGate = 100f;

    public string name;
    public CustomItemType type;
    public int index;
    public bool unlocked;
    public bool enabled;

    public List<LevelInfo> levels;
    public Playlist playlist;

    private string _id = null;
    private string _scoreId = null;
    private string _scoreGateId = null;
    private string _worldCompleteGateId = null;
    private LevelInfo _selectedLevel;

    public string GetId()
    {
        // Built fresh on every call. For example, index 2 gives WORLD_PREFIX followed by 2.
        _id = Prefs.WORLD_PREFIX + index.ToString();
        return _id;
    }

    public string GetScoreId()
    {
        _scoreId = GetId() + Prefs.SCORE_PREFIX;
        return _scoreId;
    }

    public string GetScoreGateId()
    {
        _scoreGateId = GetId() + Prefs.SCORE_GATE_PREFIX;
        return _scoreGateId;
    }

    public string GetWorldCompleteGateId()
    {
        _worldCompleteGateId = GetId() + Prefs.WORLD_COMPLETE_GATE_PREFIX;
        return _worldCompleteGateId;
    }

    /// <summary>
    /// If no active level matches, the previous selection stays in place rather than being cleared.
    /// </summary>
    public void SelectLevel(string id)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo level = levels[i];

            if (!level.active)
            {
                continue;
            }

            // Calling GetId on a level needs that level's parent world to be set, because the id
            // is built from World.ID.
            if (level.GetId() == id)
            {
                _selectedLevel = level;
                break;
            }
        }
    }

    public void SelectLevel(int index)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo level = levels[i];

            if (!level.active)
            {
                continue;
            }

            if (level.index == index)
            {
                _selectedLevel = level;
                break;
            }
        }
    }

    /// <summary>
    /// Returns null when no active level has the given index, so callers must handle a null result.
    /// </summary>
    public LevelInfo GetLevelInfoByIndex(int index)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo level = levels[i];

            if (!level.active)
            {
                continue;
            }

            if (level.index == index)
            {
                return level;
            }
        }

        return null;
    }

    public LevelInfo GetLevelInfoById(string id)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo level = levels[i];

            if (!level.active)
            {
                continue;
            }

            if (level.GetId() == id)
            {
                return level;
            }
        }

        return null;
    }

    /// <summary>
    /// After this call, GetCurrentLevelInfo returns null until a level is selected again.
    /// </summary>
    public void UnselectLevel()
    {
        _selectedLevel = null;
    }

    public LevelInfo GetCurrentLevelInfo()
    {
        return _selectedLevel;
    }
}
