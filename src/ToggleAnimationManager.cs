/*
 * Sets an Activated bool on an Animator that is assigned in the Inspector or found among this
 * object's children; InitHashIds must run before Activated.
 */
using UnityEngine;

public class ToggleAnimationManager : MonoBehaviour
{
    public delegate void AnimationStateDelegate ();

    public Animator animator;
    public int activatedHash = 0;

    /// <summary>
    /// Searches only when no animator was assigned.
    /// </summary>
    private void FindAnimator ()
    {
        if (animator == null) {
            animator = gameObject.GetComponentInChildren<Animator> ();
        }
    }

    public void InitHashIds ()
    {
        FindAnimator ();
        
        activatedHash = Animator.StringToHash ("Activated");
    }

    public void Activated (bool value)
    {        
        animator.SetBool (activatedHash, value);        
    }
}
