/*
 * Computes the percentage of SCORE_REVIVE_PREFIX scores unlocked out of those available. It is
 * recomputed at each LevelEnd and posted on CleverDogUpdated when it rises.
 */
using System;
using UnityEngine;

[Serializable]
public class CleverDog : AchievementItem
{

    protected override void InitHook()
    {
        _name = "Clever Dog";
        // NOTE: get number of cases to 100% completeness
        _maxValue = GameRoot.Grow.levelUpManager.GetTotalScoreAvailable(Prefs.SCORE_REVIVE_PREFIX);
        listenEvent = DataTransfer.DataType.LevelEnd;
        sendEvent = DataTransfer.DataType.CleverDogUpdated;
    }

    protected override void UpdateProgress()
    {
        // NOTE: get number of complete cases
        float progress = ((float)GameRoot.Level.GetTotalScoresUnlocked(Prefs.SCORE_REVIVE_PREFIX) / _maxValue) * 100;

        // For example, 9 of 12 unlocked gives 75. A lower, equal or over-100 value leaves progress
        // unchanged.
        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
            SendUpdateEvent();
        }
    }
}
