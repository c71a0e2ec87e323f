/*
 * Animates a dragon enemy. Each frame it checks the distance to a target: if in range, it enables
 * the head collider and turns the head toward the target within maxHeadAngle; otherwise it
 * disables the collider and eases the head back to its starting rotation. It also polls a flag on
 * DropGlobeStateBehaviour. When the flag is set, it clears it, raises OrbReleasedEvent and turns
 * off the drop layer. Start runs InitHashIds before any Update uses the animator.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent (typeof(Animator))]
public class DragonAnimationManager : MonoBehaviour
{
    public delegate void OrbReleasedDelegate ();
    public event OrbReleasedDelegate OrbReleasedEvent;

	public Transform target;
	public DirectionSign headDirection;
	public Transform head;

	public float maxAttackDistance = 1f;
	public float maxHeadAngle = 60f;

	public AtlasAsset atlasAsset;

	public int flyHashId = 0;
	public int attackHashId = 0;
	public int dropHashId = 0;
	public int distanceHashId = 0;
	private int dropLayerIndex = 0;
	private int attackLayerIndex = 0;

	public SoundManager soundManager;

    private Animator _animator;
    private Spine.Atlas _atlas;
    private Quaternion _defaultHeadRotation;

	private void Start ()
	{		
		InitHashIds ();		
        _defaultHeadRotation = head.transform.rotation;
	}

	private void Update ()
	{
		UpdateHead ();
        CheckOrbReleased ();
	}

	private void UpdateHead ()
	{
		if (!target) {
			return;
		}

		var distance = Vector3.Distance (head.position, target.position);

        // Attacks only for a distance above zero and no more than maxAttackDistance. With the
        // default 1, a target 0.8 away attacks, one 1.2 away idles, and a distance of exactly 0
        // idles.
        if (distance > 0 && distance / maxAttackDistance <= 1f) {            
            head.GetComponent<Collider2D>().enabled = true;
            Attack (distance);            
        } else { 
            head.GetComponent<Collider2D>().enabled = false;
            Idle ();            
        }
	}

	public void InitHashIds ()
	{
		_animator = GetComponent <Animator> ();    
		distanceHashId = Animator.StringToHash ("Target distance");
		attackHashId = Animator.StringToHash ("Attack");
		dropHashId = Animator.StringToHash ("Drop");

		flyHashId = Animator.StringToHash ("Fly");  
		attackLayerIndex = _animator.GetLayerIndex ("Attack Layer");
		dropLayerIndex = _animator.GetLayerIndex ("Drop Layer");
	}


    public void DropAnchor (bool value)
	{        
		// Convert.ToInt32 maps true to layer weight 1 and false to 0.
		_animator.SetLayerWeight (dropLayerIndex, System.Convert.ToInt32(value));
        _animator.SetBool (dropHashId, value);
	}

    public void AnchorReleased ()
    {
        if (OrbReleasedEvent != null) {
            OrbReleasedEvent ();
        }
    }

    private void CheckOrbReleased ()
    {
        // The flag is reset before the event fires, so each release is handled once.
        if (_animator.GetBehaviour<DropGlobeStateBehaviour> ().released) {
            _animator.GetBehaviour<DropGlobeStateBehaviour> ().released = false;
            AnchorReleased ();
            DropAnchor (false);
        }
    }

	public void Idle ()
	{	
        // Closes a deltaTime*10 fraction of the remaining rotation each frame instead of snapping
        // back.
        head.rotation = Quaternion.Lerp (head.rotation, _defaultHeadRotation, Time.deltaTime*10);
		_animator.SetFloat (distanceHashId, 0);
		_animator.SetBool (attackHashId, false);
        _animator.SetLayerWeight (attackLayerIndex, 0);
	}

	public void Attack (float distance)
	{
        _animator.SetLayerWeight (attackLayerIndex, 1);
		_animator.SetFloat (distanceHashId, distance);
		_animator.SetBool (attackHashId, true);

        // Override mode lets the rotation set below replace the animated bone rotation.
        head.GetComponent<Spine.Unity.SkeletonUtilityBone> ().mode = SkeletonUtilityBone.Mode.Override;

		var target_dir = target.position - head.position;

		var head_dir = Vector3.zero;

		switch (headDirection) {

		case DirectionSign.Negative:
			head_dir = Vector3.left;
			break;

		case DirectionSign.Positive:
			head_dir = Vector3.right;
			break;
		}

		// The position terms cancel, so head_right equals head_dir.
		var head_right = head.position + head_dir - head.position;

		// Vector3.Angle is unsigned, giving 0 to 180 degrees.
		var angle = Vector3.Angle (head_right.normalized, target_dir.normalized);


        // head sign direction fit
		angle -= Vector3.Angle (head_dir, Vector3.right) * Mathf.Sign (head_dir.x);

        // Facing right, the angle from head_dir to right is 0, so the clamp is plus or minus
        // maxHeadAngle (60 by default). Facing left it is 180, which gives -240 to 240, while the
        // fit above adds 180 to the angle.
        float minAngle = (Vector3.Angle (head_dir, Vector3.right) + maxHeadAngle) * -1;
        float maxAngle = Vector3.Angle (head_dir, Vector3.right) + maxHeadAngle;

		angle = Mathf.Clamp (angle, minAngle, maxAngle);

		// The angle carries no sign, so a target above the head is told apart by negating it.
		if (target.position.y > head.position.y) {
			angle *= -1;
		}
     
		// Only the z rotation changes; x and y keep their current values.
		var angles = Quaternion.Euler (head.rotation.eulerAngles.x, head.rotation.eulerAngles.y, angle);
        head.rotation = Quaternion.Lerp (head.rotation, angles, Time.deltaTime * 10);
        Debug.Log ("Angle " + angle);
        Debug.Log ("Head rotation Z " + head.rotation.eulerAngles.z);
         
	}

	protected void PlaySound (PlaylistType type, bool oneShot = false)
	{
		if (soundManager != null) {						
			soundManager.Play (type, oneShot);				
		}
	}
}
