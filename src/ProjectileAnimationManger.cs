/*
 * Init caches the projectile's Animator and the Shoot hash, and must run before Shoot sets that
 * bool to true.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent (typeof(Animator))]
public class ProjectileAnimationManger : MonoBehaviour
{
    public int releasedHash = 0;
	public int shootHash = 0;	
	private Animator _animator;

	void Start ()
	{
	}

	public void Init ()
	{
		_animator = GetComponent<Animator> ();   
		shootHash = Animator.StringToHash ("Shoot");
	}	

	private void Update ()
	{

	}

    public void Release ()
    {
    }

	public void Shoot ()
	{		
		// Nothing in this class sets Shoot back to false.
		_animator.SetBool (shootHash, true);
	}	
}
