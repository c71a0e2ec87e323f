/*
 * Holds an inspector list of VFXInfo effects; Start, Init and Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerVFXManager : MonoBehaviour 
{
	public List<VFXInfo> effects;

	void Start () {
	
	}

	public void Init () {
	
	}

	void Update () {
	
	}
}
