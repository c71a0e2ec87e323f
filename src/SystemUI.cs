using UnityEngine;
using Soomla;
using Soomla.Levelup;
using Soomla.Store;

/// <summary>
/// Handles the HUD screen
/// Attention! Despite the name "UI" all methods must be called from DataDispatcher
/// </summary>
public class SystemUI : UIManager {

    public TrophySplashUI trophySplashUI;
    public HintScreenUI hintUI;    
    
    public void Init() {
        ToggleScreen(ToggleUIObjects.HintsScreen);
    }

    public void ShowTrophySplash(GameObject trophy, string trophyName) {
        ToggleScreen(ToggleUIObjects.NewTrophyScreen);
        trophySplashUI.Init(trophy, trophyName);
    }

    public void SplashEnd() {
        trophySplashUI.Dispose();      
        ToggleScreen(ToggleUIObjects.Empty);
    }

}
