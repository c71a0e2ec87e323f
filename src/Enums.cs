/*
 * Declares the game-wide enums in the global namespace, so any script can name them without a
 * using directive. Most of them rely on implicit values counted from zero, which makes declaration
 * order part of their meaning wherever they are stored or cast as integers. Only StateEnum sets
 * its values explicitly. Several enums share member names, such as Coin, Platform or MenuTheme,
 * but each enum is a separate type with its own numbering.
 */
using UnityEngine;



public enum HorizontalSide{
	Left,
	Right,
}

/// <summary>
/// Values start at 1, so no member equals 0. default(StateEnum), the value of an unassigned field,
/// is therefore not any named state.
/// </summary>
public enum StateEnum{

	MenuState = 1,
	GameState = 2,
	NonPlayableState = 3
	
}

public enum WarningType{
  Lethal,
  Warning,
  Safe
}



public enum Controls{
  isTilt,
  isAnalog,
  isSteeringWheel
}

/// <summary>
/// Internal, so unlike the other enums here it is visible only inside its own assembly.
/// </summary>
internal enum JumpState{
  Empty,
  Start,
  Progress,
  End
}

public enum PlayerActivity{
  hop,
  jump,
  orbInterract,
  orbAttach,
  orbSwing,
  orbDetach,
  powerUp,
}

public enum PowerUpType{
  TreasureHunter,
  AdrenalineRush,
  UnbreakableFocus,
    
}


public enum BackgroundLayerType{
    Main,
    Deco,
}

/// <summary>
/// Empty takes 0 here, so each theme sits one above its PlaylistType counterpart. MenuTheme is 1
/// here but 0 in PlaylistType, so an integer cast between the two shifts by one track.
/// </summary>
public enum PlaylistItemType{
    Empty,
    MenuTheme,
    WorldTheme,
    LevelClearTheme,
    LevelFailTheme,
}
public enum ItemButtonState{
    Default,
    Available,
    Unavailable,
    Selected,
}
public enum PlaylistType{
    //Music section
    MenuTheme,
    WorldTheme,
    LevelClearTheme,
    LevelFailTheme,
    //Sounds section    
    
    Ground,
    Grass,
    Snow,
    Sand,
    Metal,
    
    
    Idle,
    Move,
    Destroy,
    Hit,
    CheckpointReached,
    
    
    Arthur,
    Haya,
    Wyatt,
    
    
    PushOff,
    Landing,
    Run,
    SwingForward,
    SwingBack,
    
    
    /// <summary>
    /// Empty falls in the middle with value 22, not 0, so default(PlaylistType) is MenuTheme rather
    /// than Empty.
    /// </summary>
    Empty,
    
    Attack,
    FocusPower,
    TreasureHunter,
    
    TrapDestruction,
    SwitchOn,
    SwitchOff,

}

public enum ProjectileSpawnDirection {
	Vertical,
	Horizontal
}

/// <summary>
/// Empty is 0, so it is the value an unset ToggleUIObjects field holds.
/// </summary>
public enum ToggleUIObjects{
    Empty,
    Start,
    WorldSelect,
    LevelSelect,
    Loading,
    Game,
    Dashboard,
    GameOver,
    Pause,
    Tutorial,
    TrackOptionsScreen,
    GameOverScreen,
    TutorialCompleteScreen,
    PowerupSelectScreen,
    TreasurePower,
    HuntPower,
    FocusPower,
    TutorialCompleteScreenNoPractice,
    CharacterSelectScreen,
    GameScreenNoUI,
    LevelFailed,
    SlowMotionPower,
    TrapDestructionPower,
    DogVisionPower,
    CardMinigameScreen,
    CardMinigamePower,
    ScoreRounderPower,
	StubbornExplorerPower,
	ExperiencedExplorerPower,
	TrapShootPower,
    Settings,
    LevelSettings,
    Kennel,
    CharacterProfile,
    TrophyScreen,
    PowerUpsList,
	CharactersList,
    NewTrophyScreen,
    MainGameConsole,
    ConfirmationScreen,
    GameOverRevive,
    HintsScreen
}


public enum CustomItemType
{
    Unknown,
    Default,
    Easy,
    Normal,
    Hard,
    JungleWorld,
    IceWorld,
    DesertWorld,
    WindWorld,
    Initial,
    Chunk,
    Common,
    DeathEffect,
    Platform,
    Coin,
    StaticTrap,
    PathwayTrap,
    Projectile,
    SwingAnchor,
    OvershootAnchor,
    Level,
    /// <summary>
    /// Level1 through Level10 are contiguous, from 21 to 30, right after Level at 20. The value for
    /// level n is therefore Level + n; the number in the name is not the value itself.
    /// </summary>
    Level1,
    Level2,
    Level3,
    Level4,
    Level5,
    Level6,
    Level7,
    Level8,
    Level9,
    Level10,
    ProjectileTrigger,
    Character,
	FragileObstacle,
	TreasureHunterBonus,
	UnbreakableFocusBonus,
	PrimalHunterBonus,
	FakeCoin,
    Background,
    Midground,
    Platfrom_TopLeft,
    Platfrom_Top,
    Platfrom_TopRight,
    Platfrom_MiddleLeft,
    Platfrom_Middle,
    Platfrom_MiddleRight,
    Platfrom_BottomLeft,
    Platfrom_Bottom,
    Platfrom_BottomRight,
    StartingPlatform,
    ToggleBlock,
    FlatIce,
    Up14,
    Down14,
    Up18,
    Down18,
    Up26,
    Down26,
    Up45,
    Down45,
    Slide,
    NPC,
    NPCEnforcer,
    NPCRanger,
    NPCPatrol,
    AnchorHolder,
    WindGate,
    WindBlowLeft,
    WindBlowRight,
    WindSuckLeft,
    WindSuckRight,
    SlidingToggle,
    NPCLunge,
	SlowDownTrap,
    PlatformHolder,
    NPCSniper,
    BombRandomized,
    BombDetermined,
    PlatformHolderDrawn,
    NPCStartled,
    NPCMelee,
    TogglePlatform,
    WaypointsTrap,
    Quicksand,
    ToggleTrap,
    Hypnosis,
    AssistMovingPlatformHolder,
    FootDust,
    RotatingTrap,
    CrashingTrap,
    TrapTrigger,
    TrapForTrigger,
    TestWorld,
    Player,
    PlatfromSingleTop,
    PlatfromSingleDown,
    DropTrap,
    WindBlowUpRight,
    WindBlowDownRight,
    WindBlowUp,
    WindBlowDown,
    RareCollectible,
    Checkpoint,
    Platform_static,
    Objective,
    CompleteGate
}


public enum EngineType{
	Manual,
	Automatic,
}

public enum ScoreType{
    CommonCollectable,
    RareCollectable,
    HustlerBonus,
    ExpiriencedExplorerBonus,
    Revive,
    PowerUpUse
}

/// <summary>
/// Here Platform is 0 and Coin is 1, while CustomItemType has Platform at 13 and Coin at 14.
/// Converting between the two enums by integer cast does not map matching names.
/// </summary>
public enum SpawnPointType{
    Platform,
    Coin,
    Trap,
    PathwayTrap,
    Projectile
}

public enum SlotType{
	Main,
	Trait,
	Temporary,
	TraitSecondary
}

public enum AchievementType{
    Unknown,
    thankYou,
    threeDogs,
    adventureDog,
    hungryDog,
    goodNose,
    alphaDog,
    cleverDog,
    bestFriend
}

public enum SocialActionType{
    FriendInvited
}

public enum TimeChannelType{
	Default,
	Player,
	Trap,
	NPC,
	Effects,
	UI
}

/// <summary>
/// unknown is 0, so it is the default for an unset MerchantType field.
/// </summary>
public enum MerchantType{
    unknown,
    bought,
    purchasable,
    unavailable
}
