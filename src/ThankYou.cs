/*
 * Unlocks on the first GetSocialInvite post, jumping straight to 100.
 */
using System;
using UnityEngine;

[Serializable]
public class ThankYou : AchievementItem
{

    protected override void InitHook()
    {
        _name = "Thank you!";
        _maxValue = 1;
        listenEvent = DataTransfer.DataType.GetSocialInvite;
        sendEvent = DataTransfer.DataType.ThankYouUpdated;
    }

    protected override void UpdateProgress()
    {
        float progress = 100;

        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
        }

        // Posted on every invite, even when progress is already 100.
        SendUpdateEvent();
    }
}
