using UnityEngine;
using DataTransfer;

public class StoredScoreFieldUpdater : MonoBehaviour 
{
	public ScoreType type;
	UILabel _label;
	// Use this for initialization

	void Awake()
	{
		_label = GetComponent<UILabel>();
	}

	void Start () 
	{
		DataRouter.SubscribeTo(DataType.ScoreChanged, UpdateField);	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		DataRouter.UnsubscribeFrom(DataType.ScoreChanged, UpdateField);
	}

	void UpdateField()
	{
		_label.text = "" + ScoreManager.GetStoredScoreByType(type);
	}
}
