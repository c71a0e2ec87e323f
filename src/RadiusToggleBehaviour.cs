/*
 * Debug-graphics toggle. Start only restores the saved state from PlayerPrefs, while OnClick
 * broadcasts ShowDebugGraphics with the current value and saves it as 1 or 0.
 */
using UnityEngine;
using DataTransfer;

[RequireComponent (typeof (UnityEngine.UI.Toggle))]
public class RadiusToggleBehaviour : MonoBehaviour {
    private UnityEngine.UI.Toggle _toggle;
	
	// Use this for initialization
	void Start () {
        _toggle = GetComponent<UnityEngine.UI.Toggle>();
        _toggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt(DataType.ShowDebugGraphics.ToString()));
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void OnClick(){
        DataRouter.SendData<bool>(DataType.ShowDebugGraphics, _toggle.isOn);
        PlayerPrefs.SetInt(DataType.ShowDebugGraphics.ToString(), System.Convert.ToInt32(_toggle.isOn));
    }
}
