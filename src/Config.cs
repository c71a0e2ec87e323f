/*
 * Static game settings: a bonus count, the save-file path, store and share links, screen-sleep
 * values and the link used for sharing.
 */
using UnityEngine;

public class Config
{
    public static int EXPERIENCED_EXPLORER_BONUS = 2;

    /// <summary>
    /// Built once, during static initialization, as a file under Unity's persistent data path.
    /// </summary>
    public static string SAVES_DIRECTORY = Application.persistentDataPath + "/savedGames.gd";
    public static string APPSTORE_LINK = "https://itunes.apple.com/us/app/example-game/id0000000000?l=ru&ls=1&mt=8";
    public static string GOOGLE_PLAY_LINK = "https://play.google.com/store/apps/details?id=com.example.game";
    public static string IMAGE_LINK = "https://images.example/share.png";

    // SLEEP inactivity prevention
    public static int MENU_SCREEN_SLEEP;
    public static int PAUSE_SCREEN_SLEEP;
    public static int GAME_SCREEN_SLEEP;

    // social stuff
    public static string AppLink
    {
        // Returns the Google Play link on every platform.
        get
        {
            return GOOGLE_PLAY_LINK;
        }
    }
}
