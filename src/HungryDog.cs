/*
 * Computes the percentage of SCORE_COINS_PREFIX scores unlocked out of those available. It is
 * recomputed at each LevelEnd and posted on HungryDogUpdated when it rises.
 */
using System;
using UnityEngine;

[Serializable]
public class HungryDog : AchievementItem
{
    protected override void InitHook()
    {
        _name = "Perpetually hungry dog";
        // NOTE: get number of cases to 100% completeness
        _maxValue = GameRoot.Grow.levelUpManager.GetTotalScoreAvailable(Prefs.SCORE_COINS_PREFIX);
        listenEvent = DataTransfer.DataType.LevelEnd;
        sendEvent = DataTransfer.DataType.HungryDogUpdated;
    }

    protected override void UpdateProgress()
    {
        // NOTE: get number of complete cases
        float progress = ((float)GameRoot.Level.GetTotalScoresUnlocked(Prefs.SCORE_COINS_PREFIX) / _maxValue) * 100;

        // For example, 30 of 40 unlocked gives 75. A lower, equal or over-100 value leaves
        // progress and the event untouched.
        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
            SendUpdateEvent();
        }
    }
}
