/*
 * Drives the player avatar's Animator through cached parameter hashes and layer weights, and makes
 * the mesh blink after a hit. InitHashIds must run before anything else: it fills the hashes,
 * looks up the hypnotized head layer and creates the two timers that Update ticks every frame.
 * StartBlink arms both timers. Each toggle-timer expiry flips the MeshRenderer and restarts
 * itself, until the longer hit timer expires and HitEnd shows the mesh and resets both. Layer 1
 * carries gun aiming, and its weight is either set outright or eased with Lerp on each call.
 */
using UnityEngine;

public class AvatarAnimationManager : MonoBehaviour
{
    public Animator animator;

    public int baseLayerHash = 0;
    public int jumpHash = 0;
    public int runHash = 0;
    public int fallHash = 0;
    public int swingHash = 0;
    public int overshootHash = 0;
    public int deathHash = 0;
    public int groundedHash = 0;
    public int horizontalVelocityHash = 0;
    public int verticalVelocityHash = 0;	
    public int wreckHash = 0;
	public int tryToConnectHash = 0;
	public int angularVelocityHash = 0;
	public int skateHash = 0;
    public int hypnotizedHash = 0;
    public int hypnotizedHeadLayer = 0;

    public float blinkPeriod = 1f;
    public float blinkDelay = 0.1f;

	public Transform leftArm;	
	public Transform projectile;
	public AvatarInfo avatarInfo;

    /// <summary>
    /// Runs for blinkPeriod seconds and ends the whole blink through HitEnd.
    /// </summary>
    private Timer _hitBlinkTimer;
    /// <summary>
    /// Fires every blinkDelay seconds to flip mesh visibility, and restarts itself in
    /// BlinkProgress.
    /// </summary>
    private Timer _blinkToggleTimer;

	private void Start ()
	{
	}

	public void InitHashIds ()
	{    
        baseLayerHash = Animator.StringToHash ("Base Layer");		
        jumpHash = Animator.StringToHash ("Jump");        
        runHash = Animator.StringToHash ("Run");
        fallHash = Animator.StringToHash ("Fall");		
        deathHash = Animator.StringToHash ("Dead");
        swingHash = Animator.StringToHash ("Swing");
        overshootHash = Animator.StringToHash ("Overshoot");
        groundedHash = Animator.StringToHash ("Grounded");
        horizontalVelocityHash = Animator.StringToHash ("HorizontalVelocity");
        verticalVelocityHash = Animator.StringToHash ("VerticalVelocity");
        angularVelocityHash = Animator.StringToHash ("Angular acceleration");				
		wreckHash = Animator.StringToHash ("Wreck");
		tryToConnectHash = Animator.StringToHash ("TryToConnect");
		skateHash = Animator.StringToHash ("Skate");
        hypnotizedHash = Animator.StringToHash("Hypnotized");

        // GetLayerIndex returns -1 when the controller has no layer with this name.
        hypnotizedHeadLayer = animator.GetLayerIndex ("Hypnotized layer");

        _hitBlinkTimer = new Timer ();    
        _hitBlinkTimer.onTimeUp += HitEnd;

        _blinkToggleTimer = new Timer ();
        _blinkToggleTimer.onTimeUp += BlinkProgress;
	}

    public void HitEnd ()
    {
        // Forces the mesh visible, so a blink that ends mid-toggle does not leave the avatar
        // hidden.
        animator.GetComponent<MeshRenderer> ().enabled = true;    
        _hitBlinkTimer.Reset ();
        _blinkToggleTimer.Reset ();
    }

    private void BlinkProgress ()
    {
        // With the defaults blinkPeriod 1 and blinkDelay 0.1, this runs about ten times per hit
        // before HitEnd stops it.
        animator.GetComponent<MeshRenderer> ().enabled = !animator.GetComponent<MeshRenderer> ().enabled;        
        _blinkToggleTimer.Reset ();
        _blinkToggleTimer.StartTimer ();
    }
	
	private void Update ()
	{
		if (Input.GetKey (KeyCode.Space)) {			
			Jump (0.5f);
		}          

        // Update dereferences both timers, so InitHashIds must have run before the first frame;
        // Start does not call it.
        _hitBlinkTimer.TryTick ();
        _blinkToggleTimer.TryTick ();
	}

    public void InAir (float value)
    {
		animator.SetBool (skateHash, false);
        animator.SetBool (groundedHash, false);
        animator.SetFloat (verticalVelocityHash, value);        
    }

    public void Landing ()
    {		
		// Landing clears any wreck state before marking the avatar grounded.
		Wreck (false);
        animator.SetBool (groundedHash, true);        
        animator.SetFloat (verticalVelocityHash, 0f);        
    }

	public void Jump (float value)
	{				
	}

    public void Fall ()
    {
    }

    public void StartBlink ()
    {    
        _hitBlinkTimer.SetTimeLimit = blinkPeriod;
        _hitBlinkTimer.StartTimer ();
        _blinkToggleTimer.SetTimeLimit = blinkDelay;
        _blinkToggleTimer.StartTimer ();
    }

	public void Run (float animationSpeed, float horizontalVelocity)
	{
        // animator.speed scales playback of every layer, not only the run state.
        animator.speed = animationSpeed;
        animator.SetFloat (horizontalVelocityHash, horizontalVelocity);
	}

	public void Skate (bool value)
	{		
        animator.SetBool (skateHash, value);
	}

	public void Death ()
	{											
		animator.SetBool (deathHash, true);		
	}

	public void Revive ()
	{
		animator.SetBool (deathHash, false);
	}

	public void Wreck (bool value = false)
	{    
		animator.SetBool (wreckHash, value);	
	}

	public void Idle ()
	{
		animator.SetFloat (horizontalVelocityHash, 0f);
		animator.SetBool (groundedHash, true);		
	}

	public void PrepareShoot (bool value = false)
	{
		animator.SetBool (tryToConnectHash, value);		
	}

	public void SwingVelocity (float velocity)
	{
		animator.SetFloat (angularVelocityHash, velocity);
	}

	public void SwingStart ()
	{		
		Wreck (false);
		animator.SetBool (swingHash, true);
	}

	public void SwingEnd ()
	{
		animator.SetBool (swingHash, false);		
	}

	public void OvershootStart ()
	{
		Wreck (false);
		animator.SetBool (overshootHash, true);
	}

	public void OvershootProgress ()
	{
		animator.SetBool (overshootHash, true);
	}

	public void OvershootEnd ()
	{
		animator.SetBool (overshootHash, false);
	}

	public void EquipGun ()
	{
		// Equipping sets only a faint 0.1 weight on layer 1; AimGun then raises it toward 1.
		animator.SetLayerWeight (1, 0.1f);	
		avatarInfo.EquipGun ();

		PrepareShoot (true);
	}

	public void EquipImmediate ()
	{
		avatarInfo.EquipGun ();
	}

	public void UnequipGun ()
	{
		animator.SetLayerWeight (1, 0f);
		avatarInfo.UnequipGun ();

		PrepareShoot (false);
	}

    public void AimGun ()
    {        
        // Meant to be called every frame. At 60 fps, deltaTime*10 is about 0.17, so each call
        // closes roughly 17% of the remaining gap to weight 1.
        animator.SetLayerWeight (1, Mathf.Lerp (animator.GetLayerWeight (1), 1, Time.deltaTime * 10));
        avatarInfo.EquipGun ();                
    }

	public void AimImmediate ()
	{
		avatarInfo.EquipGun ();
		animator.SetLayerWeight (1, 1f);
	}

    public void UnaimGun ()
    {                
        // Eases back toward 0.1, the equipped-but-not-aiming weight, at half of AimGun's rate.
        animator.SetLayerWeight (1, Mathf.Lerp (animator.GetLayerWeight (1), 0.1f, Time.deltaTime * 5));
    }
    
    public void UnaimImmediate ()
    {
        animator.SetLayerWeight (1, 0);
    }

    public void SwitchHypnotized (bool value)
    {
        animator.SetBool (hypnotizedHash, value);
        if (!value) {            

            // When turning off, the head layer keeps its weight until HypnotizeStateBehaviour
            // reports the animation end. TurnHypnotizedOff then zeroes the weight and unsubscribes
            // itself.
            animator.GetBehaviour<HypnotizeStateBehaviour> ().AnimationEndEvent += TurnHypnotizedOff;
        } else {            
            // value is true in this branch, so Convert.ToInt32 gives weight 1.
            animator.SetLayerWeight (hypnotizedHeadLayer, System.Convert.ToInt32(value));
        }
    }

    private void TurnHypnotizedOff ()
    {
        animator.SetLayerWeight (hypnotizedHeadLayer, 0);
        animator.GetBehaviour<HypnotizeStateBehaviour> ().AnimationEndEvent -= TurnHypnotizedOff;
    }


    public void Dispose ()
    {
       
    }
}
