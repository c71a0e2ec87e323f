/*
 * Groups message identifiers into one flat enum, DataType, inside the DataTransfer namespace. No
 * member sets a value, so each takes the next integer from zero in declaration order: Score is 0,
 * RageAbsolute is 1 and RagePoints is 2. Code that compares or stores these as integers depends on
 * that order. The blank lines only group related members and do not change any value.
 */
namespace DataTransfer
{
    public enum DataType
    {              
        Score,
        RageAbsolute,
        RagePoints,
        FateHourReady,
        FateHourActive,

        CollectionChange,

        MetersRan,
        GetFrag,
        TotalFrags,

        MinSwingSpeed,
        MaxSwingSpeed,

        ScoreChanged,

        PlayerShot,
        PlayerInterract,

        TreasureHunterActivate,
        UnbreeakableFocusActivate,
        PrimalHunterActivate,

        WorldSelect,
        LevelSelect,

        TutorialContinue,

        ClearProgress,

        TutorialObjective,

        WorldReset,

        Pause,
        
        LevelComplete,
        LevelFail,
        LevelRestart,

        QuitLevel,

        GenerateNpcs,
        ImmortalPlayer,
        ShowDebugGraphics,

        Music,

        GridSwitch,

        TutorialComplete,
        PracticeStart,

        EmptyData,

        PowerSelected,
        PowerActivated,

        BotActivated,

        TreasureHunterTrait,
        UnbreeakableFocusTrait,
        PrimalHunterTrait,

        ProjectileTriggered,

        ChargedInterract,

        CameraVFX,

        SightDebuff,

        ToggleSwitch,

        CharacterSelectedScreen,
        CharacterSelected,

        TrapTriggerStart,
        TrapTriggerEnd,

        InterfaceSwitch,

        RequestPowerUpCount,
        RespondPowerUpCount,

        ToggleInterface,

        ProjectileDisarmed,

        SavePointReached,

        PlayerRevived,
        SavePosition,

        SlowMotionActivate,
        TrapDestructionActivate,
        DogVision,

        GoToNextLevel,
        cardPicked,
        cardMinigameResult,
        CardMinigameActivate,

        /// <summary>
        /// C# names are case-sensitive, so CardMinigameSkip and cardMinigameSkip are two separate
        /// members with adjacent values. A sender and a listener match only when both use the same
        /// spelling.
        /// </summary>
        CardMinigameSkip,
        cardMinigameSkip,

        ContactWithPowerSlot,

        LevelStart,

        ScoreRounderActivate,

        ReachLevelEnd,

        TrapShootingActivate,

        TrapShoot,

        FoeSeen,
        StubbornExplorer,
        ExperiencedExplorer,
        PlayerGetHit,

        DropTrap,
        DropTrapTriggered,
        DropTrapDisarmed,

        LevelCoinsTotal,

        CharacterPositionRequest,
        CharacterPositionAnswer,

        PowerInitialized,
        UsedHeroesStorageUpdated,
        AchievementUpdated,

        TotalCollectedCoinsUpdated,
        
        SplashEnd,
        LevelEnd,

        AchievementsStorageUpdated,

        HungryDogUpdated, 
        GoodNoseUpdated,
        CleverDogUpdated,
        AlphaDogUpdated,
        BestFriendUpdated,
        ThreeHeroesUpdated,
        AdventureDog,
        ThankYouUpdated,

        RequestSocialLogIn,
        GetSocialLogIn,
        RequestSocialInvite,
        GetSocialInvite,

        SocialActionsStorageUpdated,

        PurchaseStart,
        PurchaseAccepted,
        PurchaseDeclined,
        PurchaseSuccess,
        PurchaseFail,

        SavePointReactivate,
        PlayButtonPressed,
        FirsTimeEventOccured,
        WorldComplete,
        CoinsSpent,
        PowerBought,
        SkinChanged,

        AchievementUnlocked,
        TutorialReady,
        DashboardExit,
        /// <summary>
        /// Adding a member anywhere above shifts the value of every member after it. Anything that
        /// holds these as integers, such as Unity fields serialized by their number, would then
        /// read a different member. Appending after this one keeps existing values.
        /// </summary>
        DashboardRestart,
    }
}
