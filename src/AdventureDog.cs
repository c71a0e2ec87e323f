/*
 * Measures completed levels as a percentage of all levels, rechecked on every LevelEnd.
 */
using System;
using UnityEngine;

[Serializable]
public class AdventureDog : AchievementItem
{

    protected override void InitHook()
    {
        _name = "Adventure Dog";
        _maxValue = GameRoot.Grow.levelUpManager.GetTotalLevels;
        listenEvent = DataTransfer.DataType.LevelEnd;
        sendEvent = DataTransfer.DataType.AdventureDog;
    }

    protected override void UpdateProgress()
    {
        // NOTE: have to calculate all complete levels
        float progress = ((float)GameRoot.Level.GetCompletedLevels / _maxValue) * 100f;

        // Progress only rises: 3 of 12 levels gives 25. A level count of zero gives infinity or
        // NaN, and both fail this check.
        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
            SendUpdateEvent();
        }
    }
}
