/*
 * Plays tutorial card animations by trigger. Init caches the Animator and a hash for each step,
 * and callers pass one of those public hashes to Show.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class TutorialCardAnimationManager : MonoBehaviour
{
    public int hopHash = 0;
    public int jumpHash = 0;
	public int orbUseHash = 0;
	public int orbAttachHash = 0;
	public int orbSwingHash = 0;
	public int orbDetachHash = 0;
	public int powerUpHash = 0;

    private Animator _animator;

    public void Init ()
    {
        _animator = GetComponent<Animator> ();       
        InitHash ();
    }    

    private void InitHash ()
    {
        // These parameter names are lower-case, and StringToHash is case-sensitive, so the
        // controller must use the same spelling.
        hopHash = Animator.StringToHash ("hop");
        jumpHash = Animator.StringToHash ("jump");
		orbUseHash = Animator.StringToHash ("orb");
		orbAttachHash = Animator.StringToHash ("orbAttach");
		orbSwingHash = Animator.StringToHash ("orbSwing");
		orbDetachHash = Animator.StringToHash ("orbDetach");
		powerUpHash = Animator.StringToHash ("powerUp");
    }

    /// <summary>
    /// There is no check that the hash is one of the fields above.
    /// </summary>
    public void Show(int hash)
    {
        _animator.SetTrigger (hash);
    }

}
