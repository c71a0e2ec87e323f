/*
 * Music toggle that survives scene loads. Its state is saved in PlayerPrefs under the Music enum
 * name and sets whether this object's AudioSource is enabled.
 */
using UnityEngine;
using DataTransfer;

public class MusicToggle : MonoBehaviour {

    private UnityEngine.UI.Toggle _toggle;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
        _toggle = GetComponent<UnityEngine.UI.Toggle>();
        // A missing key reads as 0, so music starts off until the player first turns it on.
        _toggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt(DataType.Music.ToString()));

        GetComponent<AudioSource>().enabled = _toggle.isOn;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnClick(){
        GetComponent<AudioSource>().enabled = _toggle.isOn;
        PlayerPrefs.SetInt(DataType.Music.ToString(), System.Convert.ToInt32(_toggle.isOn));
    }
}
