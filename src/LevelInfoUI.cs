using UnityEngine;
using Soomla.Store;
using Soomla.Levelup;

public class LevelInfoUI : MonoBehaviour 
{
	public DashboardUI dashboard;
	public PowerScreenUpUI powerUps;
	public UILabel levelTitle;

	public CharacterSelectUI characters;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void Init()
	{
		dashboard.Init();
		powerUps.Init();
		characters.Init();

		levelTitle.text = GameRoot.Level.GetCurrentLevel().Name;
	}
}
