/*
 * Keeps the list of achievements, loaded from storage or built from defaults, and reacts when any
 * of them posts an update. The changed item is found by class name, its progress is submitted to
 * the game service manager, and a completed item is queued for a trophy splash. Splashes appear
 * one at a time, and each SplashEnd moves on to the next. When the queue is empty, storage is
 * saved and the splash sequence ends. Init must run before Achievements, GoLogIn, GoLogOut or
 * Progress is used, since they rely on the manager and list it creates.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using DataStore;
using UnityEngine;
using DataTransfer;

public class AchievementsManager : MonoBehaviour
{
    public TrophyList trophyList;

    private GameServiceManager _achievementsManager;
    private List<AchievementItem> _achievements;

    /// <summary>
    /// A trophy moves from _achievementsToShow to _achievementCurrentlyShow to
    /// _achievementsWasShown, so only one splash is on screen at a time.
    /// </summary>
    private AchievementItem _achievementCurrentlyShow;
    private List<AchievementItem> _achievementsToShow;
    private List<AchievementItem> _achievementsWasShown;

    public void Init()
    {
        ManagerInit();
        AchievementsInit();
        DataRouter.SubscribeTo(DataType.SplashEnd, OnAchievementBeenShown);
    }

    private void ManagerInit()
    {
        if (_achievementsManager == null)
        {
            _achievementsManager = new AchievementsDummyManager();
            _achievementsManager.Init();
        }
    }

    private void AchievementsInit()
    {
        List<AchievementItem> achievements = GameRoot.Storage.GetGameData<AchievementsData, List<AchievementItem>>();
        _achievementsToShow = new List<AchievementItem>();
        _achievementsWasShown = new List<AchievementItem>();

        // A missing or empty stored list falls back to the eight default achievements, which are
        // stored at once.
        if (achievements == null)
        {
            AchievementsListInit();
        }
        else if (achievements.Count == 0)
        {
            AchievementsListInit();
        }
        else
        {
            _achievements = achievements;
        }

        for (int i = 0; i < _achievements.Count; i++)
        {
            AchievementItem item = _achievements[i];

            // Init comes before subscribing because InitHook assigns sendEvent; subscribing first
            // would use the channel the item held before.
            item.Init();
            DataRouter.SubscribeTo(item.sendEvent, OnAchievementUpdated);
        }
    }

    private void AchievementsListInit()
    {
        _achievements = new List<AchievementItem>();

        _achievements.Add(new ThreeHeroes());
        _achievements.Add(new ThankYou());
        _achievements.Add(new BestFriend());
        _achievements.Add(new GoodNose());
        _achievements.Add(new AlphaDog());
        _achievements.Add(new CleverDog());
        _achievements.Add(new HungryDog());
        _achievements.Add(new AdventureDog());

        GameRoot.Storage.StoreData<AchievementsData, List<AchievementItem>>(_achievements);
    }

    public GameServiceManager Achievements
    {
        get
        {
            if (_achievementsManager != null)
            {
                return _achievementsManager;
            }
            else
            {
                throw new MissingReferenceException("Achievements manager was't been initialized! ");
            }
        }
    }

    private void OnAchievementUpdated()
    {
        // Declared outside the loop, so a name read for one item carries into later iterations
        // where an item's channel holds nothing. The type comparison keeps it from matching an
        // item of another class.
        string achievementTypeName = string.Empty;

        for (int i = 0; i < _achievements.Count; i++)
        {
            AchievementItem curItem = _achievements[i];

            CheckAchievementAlreadyUnlocked(curItem, ref achievementTypeName);

            Type achievementType = Type.GetType(achievementTypeName);

            // Matches only when the class name posted on the item's own channel is this item's
            // type and the item is not queued, showing or shown. For example, after ThankYou posts
            // its name, only the ThankYou item is submitted and, at 100, queued.
            if (achievementType == curItem.GetType())
            {
                _achievementsManager.SubmitAchievementProgress(curItem.GetId, curItem.Progress, OnSubmitProgress);

                // Progress is on a 0–100 scale, so only a completed achievement is queued for a
                // splash.
                if (curItem.Progress == 100)
                {
                    _achievementsToShow.Add(curItem);
                }
            }
        }

        // The whole list is stored after every update, so stored progress matches the items in
        // memory.
        GameRoot.Storage.StoreData<AchievementsData, List<AchievementItem>>(_achievements);

        CheckUnlockedTrophiesLine();
    }

    private bool CheckAchievementAlreadyUnlocked(AchievementItem item, ref string achievementTypeName)
    {
        if (DataRouter.GetData<string>(item.sendEvent) != null)
        {
            achievementTypeName = DataRouter.GetData<string>(item.sendEvent);

            // Returns true and clears the name for items already in the show pipeline, so they are
            // not submitted or queued a second time.
            if (achievementTypeName == null || _achievementsToShow.Contains(item) || _achievementCurrentlyShow == item || 
            _achievementsWasShown.Contains(item))
            {
                achievementTypeName = string.Empty;
                return true;
            }
        }
        
        return false;
    }

    private void CheckUnlockedTrophiesLine()
    {
        if (_achievementCurrentlyShow == null)
        {
            if (_achievementsToShow.Count > 0)
            {
                _achievementCurrentlyShow = _achievementsToShow[0];
                _achievementsToShow.Remove(_achievementCurrentlyShow);

                // Shows the oldest queued trophy, using the prefab TrophyList picks for it.
                GameRoot.UI.ShowTrophySplash(trophyList.GetSplashPrefab(_achievementCurrentlyShow), _achievementCurrentlyShow.GetName);
            }
            else
            {
                // With nothing left to show, data is saved and the splash sequence is closed.
                GameRoot.Storage.SaveAll();
                GameRoot.UI.SplashEnd();
            }
        }
    }

    private void OnAchievementBeenShown()
    {
        // Runs on SplashEnd: the trophy just shown is recorded, and the next one, if any, is
        // displayed.
        _achievementsWasShown.Add(_achievementCurrentlyShow);
        _achievementCurrentlyShow = null;

        CheckUnlockedTrophiesLine();
    }

    private void OnSubmitProgress(bool result)
    {
    }

    public void GoLogIn()
    {
        // Achievements throws MissingReferenceException if Init has not run.
        Achievements.SignIn();
    }

    public void GoLogOut()
    {
        Achievements.SignOut();
    }

    public void SendInvite()
    {
        // Sends an app invite through the Facebook SDK; OnInvite only logs the raw result.
        FB.Mobile.AppInvite(new Uri("https://app.example/invite"), 
        new Uri("https://images.example/share.jpg"), OnInvite);
        NGUIDebug.Log(this.ToString() + " > SendInvite");
    }

    void OnInvite(IAppInviteResult result)
    {
        NGUIDebug.Log(this.ToString() + " > OnInvite > " + result.RawResult);
    }

    public void PostMessage()
    {
    }

    /// <summary>
    /// Returns the first item assignable to TAchievementType, or 0 when none is in the list;
    /// BestFriend sums four of these.
    /// </summary>
    public float Progress<TAchievementType>() where TAchievementType : AchievementItem
    {
        for (int i = 0; i < _achievements.Count; i++)
        {
            AchievementItem item = _achievements[i];

            if (item is TAchievementType)
            {
                return item.Progress;
            }
        }

        return 0.0f;
    }

    /// <summary>
    /// The shown achievement classes do not override ToString, so item.ToString() gives the type
    /// name for Type.GetType to resolve. When no item matches, the method returns 0.
    /// </summary>
    public float Progress(string achievementTypeName)
    {
        for (int i = 0; i < _achievements.Count; i++)
        {
            AchievementItem item = _achievements[i];
            Type achievementType = Type.GetType(achievementTypeName);

            if (achievementType == Type.GetType(item.ToString()))
            {
                return item.Progress;
            }
        }

        return 0.0f;
    }

    private void Dispose()
    {
        DataRouter.UnsubscribeFrom(DataType.SplashEnd, OnAchievementBeenShown);
        _achievementsToShow.Clear();
        _achievementCurrentlyShow = null;
        DataRouter.UnsubscribeFrom(DataType.SplashEnd, OnAchievementBeenShown);
    }
}
