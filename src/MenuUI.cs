using UnityEngine;


using Soomla;
using Soomla.Levelup;
using Soomla.Store;

/// <summary>
/// Handles the MainMenu screen
/// </summary>
public class MenuUI : UIManager {
       
    void OnEnable() {
    }

    void OnDisable() {
    }
    
    void Start() {
    }
}
