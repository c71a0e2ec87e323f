/*
 * Platformer body that jumps whenever the data router signals PlayerInterract; Start caches the
 * transform and collider and subscribes the jump.
 */
using UnityEngine;

public class TestPlatformerBody : PlatformerBody
{
	public float jumpAngle = 30; // degree
	public float jumpForce = 10;

    private void Start()
    {
		_body = transform;
        SetCollider(_body.GetComponent<Collider2D>());
		_currentSpeedVector = Vector2.zero;
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.PlayerInterract, Jump);
    }

    void Jump()
    {
        // Direction is jumpAngle plus the inherited Angle in degrees; with Angle 0 and the
        // defaults the impulse is 10 × (0.866, 0.5).
        Vector2 impulse = new Vector2(Mathf.Cos((jumpAngle + Angle) * Mathf.Deg2Rad), Mathf.Sin((jumpAngle + Angle) * Mathf.Deg2Rad));
        impulse *= jumpForce - Mathf.Sin(Angle * Mathf.Deg2Rad);
        ApplyImpulse(impulse);
        Debug.DrawLine(_body.position, _body.position + (Vector3)impulse, Color.white, 0.3f);
    }

	void Update()
	{
        if(IsGrounded)
		{
		}
	}
}
