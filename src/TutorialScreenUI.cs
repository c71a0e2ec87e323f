using UnityEngine;

/// <summary>
/// Handles the tutorial screen
/// </summary>
public class TutorialScreenUI : MonoBehaviour {

    public UILabel description;

    public void SetDescription(string text) {    
        description.text = text;
    }
}
