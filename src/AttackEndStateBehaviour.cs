/*
 * Raises AttackEndEvent each time the animator leaves the state this behaviour is attached to;
 * nothing happens while the state plays.
 */
using UnityEngine;

public class AttackEndStateBehaviour : StateMachineBehaviour {

	public delegate void AttackEndDelegate();

	public event AttackEndDelegate AttackEndEvent;

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.AttackEnd();
	}


	protected virtual void AttackEnd()
	{
		if (AttackEndEvent != null)
		{
			this.AttackEndEvent();
		}
	}
}
