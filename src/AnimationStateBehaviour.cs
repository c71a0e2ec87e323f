/*
 * Raises a start event and an end event once per entry into an animator state, when the state's
 * normalized playback time first reaches stateStartTime and then stateEndTime.
 */
using UnityEngine;

public class AnimationStateBehaviour : StateMachineBehaviour {

	/// <summary>
	/// In normalized time, 0.5 is halfway through the first pass of the clip, and values above 1
	/// fall in later loops.
	/// </summary>
	public float stateStartTime = 0.5f;
	public float stateEndTime = 1.0f;

	public delegate void AnimationStateDelegate();

	public event AnimationStateDelegate AnimationStartEvent;
	public event AnimationStateDelegate AnimationEndEvent;

	private bool started;
	private bool ended;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Resetting the flags on entry lets both events fire again each time the state is
		// re-entered.
		started = false;
		ended = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//don't use stateInfo.loop

		if (stateInfo.normalizedTime >= this.stateStartTime && started == false)
		{
			this.AnimationStart();
			started = true;
		}

		if (stateInfo.normalizedTime >= this.stateEndTime && ended == false)
		{
			this.AnimationEnd();
			ended = true;
		}
	}

	protected virtual void AnimationEventPerformed()
	{
		
	}

	protected virtual void AnimationEnd()
	{
		if (AnimationEndEvent != null)
		{
			this.AnimationEndEvent();
		}
	}

	protected virtual void AnimationStart()
	{
		if (AnimationStartEvent != null)
		{
			this.AnimationStartEvent();
		}
	}

}
