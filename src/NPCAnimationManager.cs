/*
 * Drives an NPC Animator and relays state-machine callbacks as C# events. InitHashIds finds the
 * animator, caches the hashes and the attack layer, and subscribes to the attack, jump and
 * prepare-attack behaviours when the controller has them. Idle and Attack set a target weight for
 * the attack layer, and Update eases the layer toward it each frame. The other methods set
 * animator parameters directly.
 */
using UnityEngine;

public class NPCAnimationManager : MonoBehaviour
{
    public delegate void AnimationStateDelegate ();
    public event AnimationStateDelegate AttackEndEvent;
    public event AnimationStateDelegate JumpStartEvent;
    public event AnimationStateDelegate JumpEndEvent;
    public event AnimationStateDelegate PrepareAttackStartEvent;
    public event AnimationStateDelegate PrepareAttackEndEvent;

    public Animator animator;    
    public int shootHash = 0;
    public int horizontalVelocityHash = 0;
    public int verticalVelocityHash = 0;	
    public int jumpHash = 0;
    public int prepareAttackHash = 0;
    public int attackLayer = 0;

    public float layersLerpFactor = 5f;

    /// <summary>
    /// targetLayer starts at 0 and targetWeight at -1, so no easing happens until Idle or Attack
    /// sets a weight.
    /// </summary>
    private int targetLayer;
    private int targetWeight = -1;

    private void FindAnimator()
    {
        if (animator == null) {
            animator = gameObject.GetComponentInChildren<Animator> ();
        }
    }

    private void Update()
    {
        // A value of -1 in either field means no transition. A missing attack layer, for which
        // GetLayerIndex gives -1, also skips easing.
        if (targetLayer != -1 && targetWeight != -1) {
            UpdateLayersTransition ();
        }
    }

    public void UpdateLayersTransition ()
    {
        // With layersLerpFactor 5 at 60 fps, each frame closes about 8% of the remaining gap,
        // approaching the target without a fixed end.
        animator.SetLayerWeight (targetLayer, Mathf.Lerp (animator.GetLayerWeight( targetLayer), targetWeight, Time.deltaTime * layersLerpFactor));
    }

	public void InitHashIds ()
	{
        FindAnimator ();

        shootHash = Animator.StringToHash ("Shoot");		
        horizontalVelocityHash = Animator.StringToHash ("HorizontalVelocity");
        verticalVelocityHash = Animator.StringToHash ("VerticalVelocity");		
		prepareAttackHash = Animator.StringToHash ("PrepareAttack");		
        attackLayer = animator.GetLayerIndex ("Attack Layer");        

        // GetBehaviour returns null when the controller has no such behaviour, so the subscription
        // is skipped.
        if (animator.GetBehaviour<AttackStateBehaviour> ()) {
            animator.GetBehaviour<AttackStateBehaviour> ().AttackEndEvent += AttackEnd;
        }

        if (animator.GetBehaviour<JumpStateBehaviour> ()) {
            animator.GetBehaviour<JumpStateBehaviour> ().AnimationStartEvent += JumpStart;
            animator.GetBehaviour<JumpStateBehaviour> ().AnimationEndEvent += JumpEnd;
        }

        if (animator.GetBehaviour<PrepareAttackStateBehaviour>()) {
            animator.GetBehaviour<PrepareAttackStateBehaviour> ().AnimationEndEvent += PrepareAttackEnd;
        }
	}    

    public void Idle ()
    {        
        targetLayer = attackLayer;
        targetWeight = 0;

        animator.SetBool (shootHash, false);
		animator.SetBool (prepareAttackHash, false);
		animator.SetFloat (horizontalVelocityHash, 0);
		animator.SetFloat (verticalVelocityHash, 0);
    }

	public void MoveHorizontal (float velocity)
	{                				
		animator.SetFloat (horizontalVelocityHash, velocity);
	}

	public void MoveVertical (float velocity)
	{
		animator.SetFloat (verticalVelocityHash, velocity);
	}

	public void PrepareAttack ()
	{						        
		animator.SetBool (prepareAttackHash, true);
	}

	public void Attack ()
	{						
        targetLayer = attackLayer;
        targetWeight = 1;

        animator.SetBool (shootHash, true);
	    // Starting the shot clears the prepare flag.
	    animator.SetBool (prepareAttackHash, false);
	}

	/// <summary>
	/// Subclasses may override this; the base raises AttackEndEvent only when it has subscribers.
	/// </summary>
	protected virtual void AttackEnd ()
	{        
        if (AttackEndEvent != null) {
            AttackEndEvent ();
        }
	}

	protected virtual void JumpStart ()
	{        
        if (JumpStartEvent != null) {
            JumpStartEvent ();
        }
	}

	protected virtual void JumpEnd ()
	{        
        if (JumpEndEvent != null) {
            JumpEndEvent ();
        }
	}


    protected virtual void PrepareAttackStart ()
    {        
        if (PrepareAttackStartEvent != null) {
            PrepareAttackStartEvent ();
        }
    }

    protected virtual void PrepareAttackEnd ()
    {        
        if (PrepareAttackEndEvent != null) {
            PrepareAttackEndEvent ();
        }
    }

    /// <summary>
    /// Invokes whichever delegate is passed, and only if it is non-null.
    /// </summary>
    protected virtual void AnimationEventOccurs (AnimationStateDelegate occurEvent)
    {        
        if (occurEvent != null) {
            occurEvent ();
        }
    }
}
