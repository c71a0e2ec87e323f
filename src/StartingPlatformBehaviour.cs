/*
 * Makes the platform's animation manager available when a LevelStart message arrives through
 * DataRouter. Init must run first so that the subscription exists. Dispose unsubscribes and marks
 * the manager unavailable again.
 */
#region

using DataTransfer;
using UnityEngine;

#endregion

public class StartingPlatformBehaviour : MonoBehaviour
{
    public StartingPlatformAnimationManager animationManager;

    public void Init()
    {
        animationManager.Init();
        DataRouter.SubscribeTo(DataType.LevelStart, OnLevelStart);
    }

    private void OnLevelStart()
    {
        animationManager.Available = true;
    }

    public void Dispose()
    {
        DataRouter.UnsubscribeFrom(DataType.LevelStart, OnLevelStart);
        animationManager.Available = false;
    }
}
