/*
 * Animates a turtle enemy. Each frame it measures the distance from its head to a target. In
 * range, it turns on attack mode and passes the distance and a left-or-right attack direction to
 * the Animator; otherwise it turns attack mode off. Drawn and Idle also clear the attack
 * parameters, and Idle additionally clears drop and zeroes horizontal velocity. Start caches the
 * animator, the hashes and the attack layer.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class TurtleAnimationManager : MonoBehaviour
{
    public Transform target;
    public Transform head;
    public DirectionSign headDirection;

    public float maxAttackDistance = 1f;

    public int attackHashId = 0;
    public int distanceHashId = 0;
    public int dropHashId = 0;
    public int horizontalVelociyHashId = 0;
    public int attackDirectionHashId = 0;
    private int attackLayerIndex = 0;


    private Animator _animator;

    private void Start ()
    {       
        InitHashIds ();
    }

    private void Update ()
    {
        UpdateHead ();
    }

    public void InitHashIds ()
    {
        _animator = GetComponent <Animator> ();    
        distanceHashId = Animator.StringToHash ("Target distance");
        attackHashId = Animator.StringToHash ("Attack");
        dropHashId = Animator.StringToHash ("Drop");        
        attackLayerIndex = _animator.GetLayerIndex ("Attack Layer");
        horizontalVelociyHashId = Animator.StringToHash ("HorizontalVelocity");
        attackDirectionHashId = Animator.StringToHash ("AttackDirection");
    }

    private void UpdateHead ()
    {
        if (!target) {
            return;
        }

        var distance = Vector3.Distance (head.position, target.position);

        // In range means a distance above zero and no more than maxAttackDistance; a distance of
        // exactly 0 counts as out of range.
        if (distance > 0 && distance / maxAttackDistance <= 1f) {            
            AttackModeOn (distance);            
        } else {             
            AttackModeOff ();            
        }
    }

    public void Idle ()
    {
        AttackModeOff ();
        _animator.SetBool (dropHashId, false);
        _animator.SetFloat (horizontalVelociyHashId, 0);
    }

    public void AttackModeOn (float distance)
    {
        _animator.SetLayerWeight (attackLayerIndex, 1);
        _animator.SetFloat (distanceHashId, distance);
        _animator.SetBool (attackHashId, true);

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

        // The position terms cancel, leaving head_dir.
        var head_right = head.position + head_dir - head.position;

        // Unsigned angle from 0 to 180 between the facing direction and the target.
        var angle = Vector3.Angle (head_right.normalized, target_dir.normalized);

        // head sign direction fit
        angle -= Vector3.Angle (head_dir, Vector3.right) * Mathf.Sign (head_dir.x);

        // Facing right the correction is 0, so a target 100 degrees off gives -1 and one 30
        // degrees off gives 1. Facing left the correction adds 180, so the angle falls between 180
        // and 360 and the result is -1.
        if (angle >= 90) {            
            _animator.SetFloat (attackDirectionHashId, -1f);		
        } else {            
            _animator.SetFloat (attackDirectionHashId, 1f);		
        }
    }

    private void AttackModeOff ()
    {        
        _animator.SetFloat (distanceHashId, 0);
        _animator.SetBool (attackHashId, false);
    }

    /// <summary>
    /// Sets drop and clears the attack parameters, but leaves the layer weight and velocity
    /// unchanged.
    /// </summary>
    public void Drawn ()
    {
        _animator.SetBool (dropHashId, true);
        _animator.SetFloat (distanceHashId, 0);
        _animator.SetBool (attackHashId, false);
    }

    public void SetMoveVelocity(float value)
    {
        _animator.SetFloat (horizontalVelociyHashId, value);
    }
}
