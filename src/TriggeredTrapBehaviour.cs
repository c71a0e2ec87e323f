/*
 * A toggle platform whose InitHook starts no timer. Instead, it enables the hypnotize skill and
 * disables it on the first trigger that skill reports.
 */
using UnityEngine;

public class TriggeredTrapBehaviour : TogglePlatfromBehaviour 
{
	#region Public Members
	public SkillsManager		skillsManager;
	public string id = "0";
	#endregion 

	protected override void InitHook()
	{
		if(skillsManager)
		{
			skillsManager.InitializeAll();
			skillsManager.EnableSkill<HypnotizeSkill>();
			skillsManager.SubscribeToTriggerBegin<HypnotizeSkill>(DisableSkill);
		}
	}

	protected virtual void DisableSkill(Collider2D trigger)
	{
		if(skillsManager)
		{
			skillsManager.DisableSkill<HypnotizeSkill>();
			skillsManager.UnsubscribeFromTriggerBegin<HypnotizeSkill>(DisableSkill);
		}
	}
}
