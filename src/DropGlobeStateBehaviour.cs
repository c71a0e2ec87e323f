/*
 * Sets released to true whenever the animator enters this state; nothing in this class resets it.
 */
using UnityEngine;

public class DropGlobeStateBehaviour : StateMachineBehaviour
{
    public bool released;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        released = true;
    }
}
