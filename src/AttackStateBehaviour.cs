/*
 * Raises AttackEndEvent once per entry into the state: when normalized time reaches attackEndTime,
 * or on exit if that point was never reached.
 */
using UnityEngine;

public class AttackStateBehaviour : StateMachineBehaviour {

	public delegate void AttackEndDelegate();

	public event AttackEndDelegate AttackEndEvent;

	public float attackEndTime = 1.0f;

	[SerializeField]
	public bool attacked { get; private set; }

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.attacked = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(stateInfo.normalizedTime >= this.attackEndTime && !attacked)
		{
			this.AttackEnd();
			
			attacked = true;
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Covers exits that come before attackEndTime; if the update path has already fired,
		// nothing is raised again.
		if (!attacked)
		{
			attacked = true;
			this.AttackEnd();
		}
	}


	protected virtual void AttackEnd()
	{
		if (AttackEndEvent != null)
		{
			this.AttackEndEvent();
		}
	}
}
