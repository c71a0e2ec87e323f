using UnityEngine;

public class Prefs
{
   	public static int ROOT_LEVEL;

    // MENU LEVEL
    public static int MENU_LEVEL = 1;

    // GAME LEVEL
    public static int GAME_LEVEL = 2;

    // MINI GAME LEVEL
    public static int MINI_GAME_LEVEL = 3;

	// TUTORIAL
	public static int TUTORIAL_SCENE = 4;

    // Save game prefs
    public static string WORLD_PREFIX = "world";
    public static string LEVEL_PREFIX = "level";
    public static string SCORE_PREFIX = "score";
	public static string ACHIEVEMENT = "Achievement";
	public static string SCORE_COINS_PREFIX = "coins";
	public static string SCORE_RARE_PREFIX = "rare_item";
	public static string SCORE_REVIVE_PREFIX = "revive";
	public static string SCORE_NO_POWERUP_PREFIX = "no_powerup";
    public static string SCORE_GATE_PREFIX = "score_gate";

	// gates
  	public static string WORLD_COMPLETE_GATE_PREFIX = "world_complete_gate";

	public static string PLAYER_SPEECH_COUNT = "PlayerSpeechCount"; // haven't heard let me introduce
	public static string FIRST_START = "FirstStart"; // first start of the game

 	// set of gamesettings that must be applied to all scenes 
	public static string FIRST_START_SOOMLA = "FirstStartSoomla"; // first start of Soomla
	public static string SFX = "SFX";
	public static string HINTS = "HINTS";
    public static string SOUND_TRACK = "SoundTrack";


    // Pool names
    public static string POOL_DUMMY = "Dummies";
    public static string POOL_PROJECTILES = "Projectiles";
    public static string POOL_VFX = "Visual effects";

    public static string POOL_OBSTACLES = "Obstacles";
    public static string POOL_BONUSES = "Bonuses";
    public static string POOL_TRAPS = "Traps";

    public static string POOL_PLATFORMS = "Platforms";
    public static string POOL_BACKGROUNDS = "Backgrounds";
    public static string POOL_MIDGROUNDS = "Midgrounds";

		// Soomla strings

    public static string TRAITS_CATEGORY_PREFIX = "Traits_";
    public static string SKINS_CATEGORY_PREFIX = "Skins_";

    public static string SKINS_GOOD_PREFIX = "_sk_";

    public static string FIRST_TIME_POSTFIX = "_firstTime";

	// level data strings
	public static string LEVEL_ID = "Level_id";
	public static string WORLD_ID = "World_id";
	public static string DOG_ID = "Dog_id"; // for what player picked last
	public static string SKIN_ID = "Skin_id"; // for what player picked last
	public static string POWER_ID = "Power_id"; // for what player picked last
}
