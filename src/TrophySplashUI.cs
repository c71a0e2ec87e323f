using UnityEngine;

/// <summary>
/// Handles the trophy "get reward" screen
/// </summary>
public class TrophySplashUI : MonoBehaviour {

    public UILabel trophyNameLabel;
    /// <summary>
    /// Clone of a trophy with changed parameters.
    /// We need to show 3d trophy over other UI objects.      
    /// </summary>    
    private GameObject _trophy;
    public float scaleFactor = 1.5f;
    /// <summary>
    /// Create 3d object on a scene on a trophy slot position
    /// </summary>
    /// <param name="trophy">Trophy.</param>
    public void Init(GameObject trophy, string trophyName) {
        if (trophy == null) {
            return;
        }
        Destroy(_trophy);
        _trophy = Instantiate(trophy);
        _trophy.transform.parent = transform;
        _trophy.transform.position = Vector3.zero;        
        // resize
        _trophy.transform.localScale = Vector3.one * scaleFactor;
        trophyNameLabel.text = trophyName;
    }

    public void Dispose() {
        Destroy(_trophy);
    }
}
