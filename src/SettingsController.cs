/*
 * Unity component that keeps the sound and hint settings in PlayerPrefs and mirrors them on two
 * toggle buttons. It applies them to the audio listener volume and to the hint object. Start loads
 * them once, each toggle handler saves its change, and both paths raise SettingsChangeEvent.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
	
	public delegate void SettingsChangeDelegate();
	public event SettingsChangeDelegate SettingsChangeEvent;
	
	bool _sfx;
	bool _hints;
	private static SettingsController _instance;
	private static object _syncRoot = new object (); 
	public ToggleButton soundToggle;
	public ToggleButton hintsToggle;

	#region UNITY

	void Awake() {
		// Only the first instance to wake is kept in the static field; later ones do not replace
		// it.
		if (_instance == null) {			
			_instance = this;
		}
	}
	
	void Start () {
		soundToggle.ToggleEvent += new ToggleButton.EventHandler(SFXChanged);
		hintsToggle.ToggleEvent += new ToggleButton.EventHandler(HintsChanged);		
		
		// A missing FIRST_START key reads as 0, so the first run writes both settings as enabled
		// before they are read below.
		if (!System.Convert.ToBoolean(PlayerPrefs.GetInt(Prefs.FIRST_START))) {		
			PlayerPrefs.SetInt(Prefs.FIRST_START, 1);
			PlayerPrefs.SetInt(Prefs.SFX, 1);
			PlayerPrefs.SetInt(Prefs.HINTS, 1);
		}		
		
		_sfx = System.Convert.ToBoolean(PlayerPrefs.GetInt(Prefs.SFX));
		soundToggle.Toggle(_sfx);
		_hints = System.Convert.ToBoolean(PlayerPrefs.GetInt(Prefs.HINTS));
		hintsToggle.Toggle(_hints);
		GameRoot.Hint.active = _hints;
		//If we haven't stored any setting the starting volume is 1
		AudioListener.volume = System.Convert.ToInt32(_sfx);
		OnSettingsChanges();
	}
	
	void Update () {
	}
	
	#endregion
	
	#region UTIL
	
	protected virtual void OnSettingsChanges()
	{
		if(SettingsChangeEvent != null)	{
			SettingsChangeEvent();	
		}
	}

	private void Init()	{
	}

	private void SFXChanged(object sender)	{
		_sfx = soundToggle.toggled;
		// Convert.ToInt32 maps the flag to a volume of 1 or 0, muting all audio when it is off.
		AudioListener.volume = System.Convert.ToInt32(_sfx);
		PlayerPrefs.SetInt(Prefs.SFX, System.Convert.ToInt32(_sfx));
		OnSettingsChanges();
	}	
	
	private void HintsChanged(object sender)	{
		_hints = hintsToggle.toggled;
		GameRoot.Hint.active = _hints;
		PlayerPrefs.SetInt(Prefs.HINTS, System.Convert.ToInt32(_hints));
		OnSettingsChanges();
	}
	#endregion
}
