/*
 * Each click passes goodId and amount to GameRoot.Grow.GiveGood, with no limit on repeats.
 */
using UnityEngine;

public class GoodRefillButton : MonoBehaviour {

	public string goodId;
	public int amount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		GameRoot.Grow.GiveGood(goodId, amount);
	}
}
