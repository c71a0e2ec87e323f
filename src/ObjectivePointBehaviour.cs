/*
 * A save point that, on activation and after the base activation, also sends its objectiveId as
 * TutorialObjective data through DataRouter.
 */
using UnityEngine;
using DataTransfer;

public class ObjectivePointBehaviour : SavePointBehaviour
{
	public string objectiveId;

	protected override void Activate ()
	{
		base.Activate ();
		DataRouter.SendData(DataType.TutorialObjective, objectiveId);
	}
}
