/*
 * Holds plain data only: each TutorialInfo groups its steps as an array of TutorialObjective.
 */
using System;

using UnityEngine;



/// <summary>
/// Serializable lets Unity store these public fields and show them in the inspector.
/// </summary>
[Serializable]
public class TutorialInfo
{
	public string name;
	public string objectiveId;
	public TutorialObjective[] objectives;
}

[Serializable]
public class TutorialObjective
{
	public bool status = false;
	public string description;
	public PlayerActivity activity;
	public bool preSelectedPower;
	public DataTransfer.DataType powerType;
}
