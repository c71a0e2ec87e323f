/*
 * Drives a warning sign's Animator through three bool parameters, Lethal, Warning and Safe, of
 * which only one is true at a time. Init must run before ToggleState: it finds an Animator among
 * the children if none is assigned and hashes the parameter names.
 */
using UnityEngine;

public class WarningSignAnimationManager : MonoBehaviour
{
    public Animator animator;
    public int lethalHash;
    public int warningHash;
    public int safeHash;
    private WarningType _currentWarning;

    void Start ()
    {
    }

    public void Init()
    {
        FindAnimator();
        // The names are hashed once here, and these assignments overwrite whatever values the
        // Inspector held.
        lethalHash = Animator.StringToHash("Lethal");
        warningHash = Animator.StringToHash("Warning");
        safeHash = Animator.StringToHash("Safe");

    }

    private void FindAnimator()
    {
        if (animator == null)
        {
            // GetComponentInChildren also checks this GameObject itself before its children.
            animator = gameObject.GetComponentInChildren<Animator>();
        }
    }
	
	public void ToggleState (WarningType type)
	{
        // For each known type exactly one of the three bools ends up true. Any other value leaves
        // the Animator unchanged.
        switch (type)
        {
            case WarningType.Lethal:
                animator.SetBool(lethalHash, true);
                animator.SetBool(warningHash, false);
                animator.SetBool(safeHash, false);
                break;
            case WarningType.Warning:
                animator.SetBool(lethalHash, false);
                animator.SetBool(warningHash, true);
                animator.SetBool(safeHash, false);
                break;
            case WarningType.Safe:
                animator.SetBool(lethalHash, false);
                animator.SetBool(warningHash, false);
                animator.SetBool(safeHash, true);
                break;
            default:
                break;
        }
    }
}
