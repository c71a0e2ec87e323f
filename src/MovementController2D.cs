/*
 * Moves a body by a per-frame displacement while keeping it out of non-trigger colliders on
 * collisionMask, using rays cast from the corners of its collider bounds, inset by skinWidth. Move
 * runs its steps in a fixed order: it descends a slope when falling, then casts horizontal rays
 * (which may start a climb), then casts vertical rays from where the horizontal step will leave
 * the body, and finally translates the transform. Each step trims the displacement in place and
 * records flags in a CollisionInfo, which callers read back through GetCollisionInfo before their
 * next Move. GroundedEvent fires only when the grounded status changes.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class MovementController2D : MonoBehaviour
{
    /// <summary>
    /// Contact flags rebuilt on every Move. slopeAngleOld keeps the previous call's angle, so a new
    /// slope can be told apart from the one already being climbed; velocityOld is the displacement
    /// as passed in and previousVelocity the displacement after all adjustments.
    /// </summary>
    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;
        public bool climbingSlope;
        public bool descendingSlope;
        public float slopeAngle, slopeAngleOld;
        public Vector2 velocityOld;
        public Vector2 previousVelocity;

        /// <summary>
        /// Copies the current angle into slopeAngleOld before clearing it, so this must run exactly
        /// once at the start of each Move; a second call would leave slopeAngleOld at zero.
        /// </summary>
        public void Reset()
        {
            above = below = false;
            left = right = false;
            climbingSlope = false;
            descendingSlope = false;
            slopeAngleOld = slopeAngle;
            slopeAngle = 0f;
        }
    }

    public delegate void GroundedDelegate(bool status);

    /// <summary>
    /// Raised from VerticalCollisions with the new status, only when it differs from the last one.
    /// </summary>
    public event GroundedDelegate GroundedEvent;

    public LayerMask collisionMask;
    public int horRayCount = 4;
    public int verRayCount = 4;
    /// <summary>
    /// Inset of the ray origins from each collider edge. Every ray is lengthened by it and every
    /// hit distance shortened by it, so moving hit.distance minus skinWidth brings the edge flush
    /// with the surface while the origins stay just inside.
    /// </summary>
    public float skinWidth = 0.015f;
    public float slopeSpeedFactor = 0.9f;
    /// <summary>
    /// Degrees; a horizontal ray hitting anything steeper treats it as a wall.
    /// </summary>
    public float maxClimbAngle = 80f;
    public float maxDescendAngle = 80f;

    private float horRaySpacing;
    private float verRaySpacing;

    private CollisionInfo _collisionInfo;
    private RaycastOrigins _rayCastOrigins;

    private Collider2D _collider;
    private Bounds _bounds;
    private bool _grounded = false;

    private void Start()
    {
    }

    public void Init(Bounds bounds)
    {
        CalculateRaySpacing(bounds);
    }

    private void UpdateCollisionBounds(Bounds bounds)
    {
        _bounds = bounds;
    }

    /// <summary>
    /// velocity is the displacement for this call, not a rate, so callers multiply by their frame
    /// time first.
    /// </summary>
    public void Move(Vector2 velocity, Bounds bounds)
    {
        bounds = new Bounds(bounds.center, new Vector3(bounds.size.x, bounds.size.y, bounds.size.z));

        UpdateCollisionBounds(bounds);
        UpdateRaycastOrigins(bounds);
        CalculateRaySpacing(bounds);

        _collisionInfo.Reset();
        _collisionInfo.velocityOld = velocity;

        // Descent is tried first so that a later horizontal hit on a climbable slope can undo it
        // by restoring velocityOld.
        if (velocity.y < 0)
        {
            DescendSlope(ref velocity);
        }

        if (velocity.x != 0)
        {
            HorizontalCollisions(ref velocity);
        }

        // Vertical rays come after horizontal ones because they are offset by the already-trimmed
        // velocity.x; when velocity.y is zero, the grounded status keeps its last value.
        if (velocity.y != 0)
        {
            VerticalCollisions(ref velocity);
        }

        _collisionInfo.previousVelocity = velocity;

        // A NaN x skips the translation for this call entirely.
        if (!float.IsNaN(velocity.x))
        {
            transform.Translate(velocity);
        }
    }

    /// <summary>
    /// Redirects the horizontal distance along the slope while keeping its length: at 30°, a
    /// velocity.x of 1 becomes x ≈ 0.866 and y = 0.5. If velocity.y already exceeds that rise, as
    /// during a jump, nothing changes and no climb is flagged.
    /// </summary>
    private void ClimbSlope(ref Vector2 velocity, float slopeAngle)
    {
        float moveDistance = Mathf.Abs(velocity.x);
        float climbVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        if (velocity.y <= climbVelocityY)
        {
            velocity.y = climbVelocityY;
            velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
            _collisionInfo.below = true;
            _collisionInfo.climbingSlope = true;
            _collisionInfo.slopeAngle = slopeAngle;
        }
    }

    /// <summary>
    /// Casts an unlimited downward ray from the rear bottom corner (bottomRight when moving left),
    /// which is the corner resting on a slope that falls away ahead. With velocity.x at 0,
    /// Mathf.Sign gives 1, so bottomLeft is used.
    /// </summary>
    private void DescendSlope(ref Vector2 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        Vector2 rayOrigin = (directionX == -1) ? _rayCastOrigins.bottomRight : _rayCastOrigins.bottomLeft;
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, Mathf.Infinity, collisionMask);

        if (hit.collider)
        {
            if (!hit.collider.isTrigger)
            {
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);

                if (slopeAngle != 0 && slopeAngle <= maxDescendAngle)
                {
                    // Only a slope whose normal leans the way the body moves, one that falls away
                    // ahead, is descended.
                    if (Mathf.Sign(hit.normal.x) == directionX)
                    {
                        // Snaps only when the gap below is no more than the drop the slope makes
                        // over this step. At 45° with |velocity.x| 0.1 the drop is 0.1, so a body
                        // 0.05 above the surface follows it down while one 0.2 above keeps
                        // falling.
                        if (hit.distance - skinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x))
                        {
                            float moveDistance = Mathf.Abs(velocity.x);
                            float descendVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

                            velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
                            // Subtracted rather than assigned, so gravity already in velocity.y
                            // stays on top of the slope descent.
                            velocity.y -= descendVelocityY;

                            _collisionInfo.slopeAngle = slopeAngle;
                            _collisionInfo.descendingSlope = true;
                            _collisionInfo.below = true;
                        }
                    }
                }
            }
        }
    }

    private void HorizontalCollisions(ref Vector2 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;

        for (int i = 0; i < horRayCount; i += 1)
        {
            // Rays start at the bottom corner on the leading side and step upward by
            // horRaySpacing, so ray 0 is the lowest.
            Vector2 rayOrigin = (directionX == -1) ? _rayCastOrigins.bottomLeft : _rayCastOrigins.bottomRight;
            rayOrigin += Vector2.up * (horRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
            Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.red);

            if (hit.collider)
            {
                if (!hit.collider.isTrigger)
                {
                    float slopeAngle = GetSurfaceAngle(hit);

                    // Only the lowest ray may start a climb.
                    if (i == 0 && slopeAngle <= maxClimbAngle)
                    {
                        // A climb overrides a descent begun earlier in this Move, so the
                        // unmodified input displacement is restored first.
                        if (_collisionInfo.descendingSlope)
                        {
                            _collisionInfo.descendingSlope = false;
                            velocity = _collisionInfo.velocityOld;
                        }

                        float distanceToSlopeStart = 0;

                        // On a new slope, the body first covers the gap to the slope's base on its
                        // current heading, and only the rest is redirected. With velocity.x 0.5
                        // and the slope 0.2 beyond the skin, 0.3 is climbed and the 0.2 is added
                        // back.
                        if (slopeAngle != _collisionInfo.slopeAngleOld)
                        {
                            distanceToSlopeStart = hit.distance - skinWidth;
                            velocity.x -= distanceToSlopeStart * directionX;
                        }

                        ClimbSlope(ref velocity, slopeAngle);
                        velocity.x += distanceToSlopeStart * directionX;
                    }

                    // A hit that is not being climbed, or is too steep, clamps the step to the
                    // contact; shortening rayLength makes later rays register only nearer
                    // obstacles.
                    if (!_collisionInfo.climbingSlope || slopeAngle > maxClimbAngle)
                    {
                        velocity.x = (hit.distance - skinWidth) * directionX;
                        rayLength = hit.distance;

                        // A wall met mid-climb also cuts the rise, so the body stays on the slope
                        // at the shortened x.
                        if (_collisionInfo.climbingSlope)
                        {
                            velocity.y = Mathf.Tan(_collisionInfo.slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x);
                        }

                        _collisionInfo.left = directionX == -1;
                        _collisionInfo.right = directionX == 1;
                    }
                }
            }
        }
    }

    private void VerticalCollisions(ref Vector2 velocity)
    {
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;
        bool isCollidedWithPlatform = false;

        for (int i = 0; i < verRayCount; i += 1)
        {
            Vector2 rayOrigin = (directionY == -1) ? _rayCastOrigins.bottomLeft : _rayCastOrigins.topLeft;
            // Vertical rays sit at the x the body will occupy after the horizontal step.
            rayOrigin += Vector2.right * (verRaySpacing * i + velocity.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
            Debug.DrawRay(rayOrigin, Vector2.up * directionY * rayLength, Color.red);

            if (hit.collider)
            {
                if (!hit.collider.isTrigger)
                {
                    velocity.y = (hit.distance - skinWidth) * directionY;
                    rayLength = hit.distance;

                    // When a climb is blocked vertically, x is recomputed from the shortened y so
                    // the body stays on the slope line.
                    if (_collisionInfo.climbingSlope)
                    {
                        velocity.x = velocity.y / Mathf.Tan(_collisionInfo.slopeAngle * Mathf.Deg2Rad * Mathf.Sign(velocity.x));
                    }

                    _collisionInfo.below = directionY == -1;
                    _collisionInfo.above = directionY == 1;
                    isCollidedWithPlatform = directionY == -1;
                }
            }
        }

        // While climbing, a second horizontal ray from the new height checks whether the slope
        // changes within this step. If the angle differs, x is cut to reach the new slope's start
        // and the angle is recorded.
        if (_collisionInfo.climbingSlope)
        {
            float directionX = Mathf.Sign(velocity.x);
            rayLength = Mathf.Abs(velocity.x) + skinWidth;

            Vector2 rayOrigin = ((directionX == -1) ? _rayCastOrigins.bottomLeft : _rayCastOrigins.bottomRight) + (Vector2.up * velocity.y);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

            if (hit.collider)
            {
                if (!hit.collider.isTrigger)
                {
                    float slopeAngle = GetSurfaceAngle(hit);

                    if (slopeAngle != _collisionInfo.slopeAngle)
                    {
                        velocity.x = (hit.distance - skinWidth) * directionX;
                        _collisionInfo.slopeAngle = slopeAngle;
                    }
                }
            }

            // A climb counts as grounded even when no vertical ray hit.
            isCollidedWithPlatform = true;
        }

        UpdateGroundedStatus(isCollidedWithPlatform);
    }

    private void UpdateGroundedStatus(bool status)
    {
        if (_grounded != status)
        {
            _grounded = status;
            OnGrounded();
        }
    }

    protected virtual void OnGrounded()
    {
        if (GroundedEvent != null)
        {
            GroundedEvent(_grounded);
        }
    }

    /// <summary>
    /// Reflects a straight-down vector about the hit normal and halves the angle between world up
    /// and the reflection, which gives the angle between the normal and up. A normal 30° from up
    /// reflects (0,-1) to 60° from up, and halving gives 30; a flat floor yields 0.
    /// </summary>
    private float GetSurfaceAngle(RaycastHit2D hit)
    {
        Vector2 fakePoint = new Vector2(hit.point.x, hit.point.y + 1);
        Vector2 fakeVector = hit.point - fakePoint;
        Vector2 reflectedVector = Vector2.Reflect(fakeVector, hit.normal);
        Vector3 upVector = fakePoint - hit.point;
        return Vector3.Angle(upVector, reflectedVector) / 2;
    }

    private void UpdateRaycastOrigins(Bounds bounds)
    {
        // Bounds is a struct copy here, so shrinking it by skinWidth per side affects only the
        // origins.
        bounds.Expand(skinWidth * -2);

        _rayCastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        _rayCastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        _rayCastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        _rayCastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    private void CalculateRaySpacing(Bounds bounds)
    {
        bounds.Expand(skinWidth * -2);

        // At least two rays are forced, so each spacing divides by at least 1 and the outer rays
        // land on opposite edges. A 1-unit-tall collider with skinWidth 0.015 and 4 rays gives a
        // spacing of 0.97 / 3 ≈ 0.323.
        horRayCount = Mathf.Clamp(horRayCount, 2, int.MaxValue);
        verRayCount = Mathf.Clamp(verRayCount, 2, int.MaxValue);

        horRaySpacing = bounds.size.y / (horRayCount - 1);
        verRaySpacing = bounds.size.x / (verRayCount - 1);
    }

    /// <summary>
    /// Returns a copy of the struct; changing it does not affect the controller.
    /// </summary>
    public CollisionInfo GetCollisionInfo
    {
        get { return _collisionInfo; }
    }

    private struct RaycastOrigins
    {
        public Vector2 topLeft;
        public Vector2 topRight;
        public Vector2 bottomLeft;
        public Vector2 bottomRight;
    }
}
