/*
 * Every GameServiceManager call is a no-op here, so achievements can run without a game service.
 * SubmitAchievementProgress never invokes its callback.
 */
using System;
using UnityEngine;

public class AchievementsDummyManager : GameServiceManager
{
    public AchievementsDummyManager()
    {

    }
    public override void Init()
    {
    }

    public override void SubmitAchievementProgress(string id, float value, Action<bool> callback)
    {
    }

    public override void GetAchievementsList()
    {
    }

    public override void SubmitScoreProgress(string id, float value)
    {
    }

    public override void GetScoresList()
    {
    }

    public override void SignIn()
    {
    }

    public override void SignOut()
    {
    }
}
