/*
 * Averages the progress of four other achievements, recomputed whenever AchievementsStorageUpdated
 * is posted.
 */
using System;
using UnityEngine;

[Serializable]
public class BestFriend : AchievementItem
{
    protected override void InitHook()
    {
        _name = "A player's best friend";
        // NOTE: 4 achievements * 100 progress
        _maxValue = 400;
        listenEvent = DataTransfer.DataType.AchievementsStorageUpdated;
        sendEvent = DataTransfer.DataType.BestFriendUpdated;
    }

    protected override void UpdateProgress()
    {
        // NOTE: sum of all achievements progress
        float sum = GameRoot.Achievements.Progress<HungryDog>() + GameRoot.Achievements.Progress<GoodNose>() + 
        GameRoot.Achievements.Progress<AlphaDog>() + GameRoot.Achievements.Progress<CleverDog>();

        // For example, 100 + 50 + 0 + 50 = 200 of 400 gives 50. Like the other achievements, the
        // value here can only rise.
        float progress = sum / _maxValue * 100f;

        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
            SendUpdateEvent();
        }
    }
}
