/*
 * Exposes a write-only Available property that sets the platform Animator's Available bool; Init
 * must run first to cache the animator and hash.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class StartingPlatformAnimationManager : MonoBehaviour
{
	public int availableHash = 0;	

	private Animator _animator;

	public void Init ()
	{
		_animator = GetComponent<Animator> ();
		InitHashIds ();
	}

	private void InitHashIds ()
	{
		availableHash = Animator.StringToHash ("Available");		
	}

	public bool Available {
		set {			
			_animator.SetBool (availableHash, value);
		}
	}	
}
