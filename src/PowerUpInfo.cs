/*
 * Serializable settings for one power-up, edited in the inspector and sent as a whole by
 * PowerToggleButton.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUpInfo
{
    public DataTransfer.DataType powerUpType;
    public PlaylistType playList;

    public ToggleUIObjects uiSkinType;

    public string id;

    public float duration = 1f;
    public int balance = 1;
    public float cooldown = 1f;
    public int charges = 1;
    public bool startFromCooldown;
    public bool singleUse;
    public bool showCounters = true;

    /// <summary>
    /// Range only limits the inspector slider to 0–1; values assigned from code are not clamped.
    /// </summary>
    [Range(0f, 1f)] public float powerRatio = 1f;
    public DataTransfer.DataType[] listenEvents;
}
