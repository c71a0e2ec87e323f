/*
 * A serializable level description. Its string ids are built on request from the parent world's
 * ID, a level prefix and the index, and Prefs suffixes are added for the score, gate and
 * statistics keys. SetWorld must be called before any id getter, because GetId reads the parent
 * world's ID.
 */
using UnityEngine;
using System;
using Soomla.Levelup;

[Serializable]
public class LevelInfo 
{

    public float pointsGate = 100f;

    public int index;
    public bool active = true;
    public bool unlocked;
    public bool trackScore = true;
    public GameObject levelPrefab;

    private World _parentWorld;
    private string _id = "no_id";
    private string _scoreId;
    private string _scoreGateId;
    private string _worldCompleteGateId;

    [SerializeField]
    private string _name;

    /// <summary>
    /// Reads and writes the serialized _name field, so it returns the value set in the Inspector.
    /// </summary>
    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public void SetWorld(World world)
    {
        _parentWorld = world;
    }

    public string GetId()
    {
        // Rebuilt on every call, so the id follows any change to index or to the parent world. For
        // example, world ID W with index 3 gives W, then LEVEL_PREFIX, then 3.
        _id = _parentWorld.ID+Prefs.LEVEL_PREFIX + index.ToString();

        if (_id != null)
        {
            return _id;
        }
        else
        {
            _id = "no_id";
            return _id;
        }
    }

    public string GetScoreId()
    {
        _scoreId = GetId() + Prefs.SCORE_PREFIX;
        return _scoreId;
    }

    /// <summary>
    /// Lets a caller add any suffix to the level id instead of one of the fixed Prefs suffixes.
    /// </summary>
    public string GetScoreId(string postfix)
    {
        return GetId() + postfix;
    }

    public string GetCoinsScoreId()
    {
        return GetId() + Prefs.SCORE_COINS_PREFIX;
    }

    public string GetRareItemScoreId()
    {
        return GetId() + Prefs.SCORE_RARE_PREFIX;
    }

    public string GetReviveScoreId()
    {
        return GetId() + Prefs.SCORE_REVIVE_PREFIX;
    }

    public string GetPowerupScoreId()
    {
        return GetId() + Prefs.SCORE_NO_POWERUP_PREFIX;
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
}
