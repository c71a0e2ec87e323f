using UnityEngine;

public class FieldUpdater : MonoBehaviour 
{
	UILabel _label;
	// Use this for initialization

	void Awake()
	{
		_label = GetComponent<UILabel>();
	}

	void Start () 
	{
		GameRoot.Grow.CurrencyEvent += UpdateField;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnEnable()
	{
		UpdateField();
	}

	void OnDestroy()
	{
		GameRoot.Grow.CurrencyEvent -= UpdateField;
	}

	void UpdateField()
	{
		_label.text = GameRoot.Grow.GetCurrencyBalance().ToString();
	}
}
