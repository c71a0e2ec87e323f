/*
 * Moves a body platformer-style by writing its transform each physics step rather than through a
 * Rigidbody. Each step casts below the collider to decide if it is grounded, stores the slope
 * angle and raises GroundedEvent on a change, builds a target step along the slope or under
 * gravity, eases the stored step toward it, corrects it with FixMovement's casts and adds it to
 * the position. _currentSpeedVector is a displacement per fixed step, not per second. Start zeroes
 * groundSpeed, so the body stays still on level ground until SetConstantSpeed is called.
 */
using System;
using UnityEngine;

public class PlatformerBody : MonoBehaviour
{
    public delegate void GroundedDelegate(bool status);
    public event GroundedDelegate GroundedEvent;

    public const float skinWidth = 0.015f;
    [Header("General")]
    public float groundSpeed = 1f;
    public float obstacleOffset = 0.05f;
    public float heightLimit = 0.2f;
    public float inAirDamping = 1f;
    [Range(0,1)]
    public float gravityScale = 1f;
    [Range(0,1)]
    public float speedDropLerp = 0.1f;
    [Range(0,1)]
    public float speedRiseLerp = 0.2f;

    [Header("Slides")]
    public float slopeSpeedFactor = 0.9f;
    [Header("Speed limits")]
    public float upwardSpeedLimit = 0.015f;
    public float downwardSpeedLimit = 0.2f;
    [Header("Offset")]
    public float upwardDampingOffset = 1f;
    public float downwardDampingOffset = 3f;
    [Header("Transaction speed")]
    public float upwardLerpValue = 0.1f;
    public float downwardLerpValue = 0.3f;

    float _angle;
    bool _grounded;
    float _speed;
    float _groundDamping = 1f;
    float _lerpDamping = 0.1f;
    protected Transform _body;
    protected Collider2D _collider;
    protected Vector2 _currentSpeedVector;
    protected bool _sleeping;
    float _inAirDamping;
    public LayerMask groundLayers = -1;

    public bool IsGrounded { get { return _grounded; } }
    public bool IsSleeping { get { return _sleeping; } }

    public int horRayCount = 4;
    public int verRayCount = 4;
    float horRaySpacing;
    float verRaySpacing;

    void Start()
    {
        _body = transform;
        SetCollider(_body.GetComponent<Collider2D>());
        _currentSpeedVector = Vector2.zero;
        groundSpeed = 0f;
    }

    public void SetCollider(Collider2D newCollider)
    {
        _collider = newCollider;
    }

    void FixedUpdate()
    {
        if (_sleeping) return;
        UpdateMovement();
    }

    public void SetConstantSpeed(float value)
    {
        groundSpeed = value;
    }

    void Sleep (bool value)
    {
        _sleeping = value;
    }

    void UpdateMovement()
    {
        // Half the collider's width serves as the radius for every circle cast in this step.
        float radius = _collider.bounds.extents.x;
        UpdateGroundedStatus(CheckGrounded(GetFootPosition(_body.position), radius));

        Vector2 diff;
        Vector2 gravity;
        if (_grounded)
        {
            gravity = Vector2.zero;
            _inAirDamping = 1f;
            // Within one degree of level, speed comes from groundSpeed alone: groundSpeed 5 and a
            // 0.02 fixed step give 0.1 units per step.
            if (_angle > -1 && _angle < 1)
            {
                _groundDamping = 1f;
                _speed = groundSpeed * Time.fixedDeltaTime;
                _speed = _speed * _groundDamping;
            }
            else
            {
                // On a slope groundSpeed is ignored: the current step length is scaled by 1 minus
                // the sine of angle over slopeSpeedFactor, so 30 degrees with factor 0.9 gives
                // about 0.45 uphill while negative angles give more than 1, then it is clamped
                // between the upward and downward limits.
                _groundDamping = 1f - Mathf.Sin(_angle / slopeSpeedFactor * Mathf.Deg2Rad);
                _speed = _currentSpeedVector.magnitude;
                _speed = _speed * _groundDamping;
                _speed = Mathf.Clamp(_speed, upwardSpeedLimit, downwardSpeedLimit);
            }
        }
        else
        {
            // In the air _speed keeps its last grounded value and _angle is zero, so the target is
            // a horizontal step plus one step of gravity; default gravity and a 0.02 step add
            // about -0.196, which the easing approaches rather than accumulates.
            gravity = (Physics2D.gravity * gravityScale) * Time.fixedDeltaTime;
            _inAirDamping = inAirDamping;
        }

        diff = new Vector2(Mathf.Cos(_angle * Mathf.Deg2Rad), Mathf.Sin(_angle * Mathf.Deg2Rad));
        diff *= _speed * _inAirDamping;

        diff += gravity;

        // The easing factor is 0.2 when the target step is longer than the current one and 0.1
        // otherwise, so speeding up is quicker than slowing down; from rest toward 0.1 the first
        // step is 0.02.
        if (_currentSpeedVector.magnitude < diff.magnitude)
        {
            _lerpDamping = 0.2f;            
        }
        else
        {
            _lerpDamping = 0.1f;
        }

        Vector2 lerp = Vector2.Lerp(_currentSpeedVector, diff, _lerpDamping);
        _currentSpeedVector = FixMovement(_body.position, lerp, radius);

        _body.position += (Vector3)_currentSpeedVector;
    }

    /// <summary>
    /// GroundedEvent is raised only when the state changes, not every step.
    /// </summary>
    void UpdateGroundedStatus(bool status)
    {
        if (_grounded != status)
        {
            _grounded = status;
            OnGrounded();
        }
    }

    protected virtual void OnGrounded()
    {
        // Copying the event to a local keeps a handler removed between the null check and the call
        // from causing a null invocation.
        var handler = GroundedEvent; 
        if (handler != null)
        {
            handler(_grounded);
        }
    }

    public virtual void ApplyImpulse(Vector2 targetSpeedDirection)
    {
        _currentSpeedVector = targetSpeedDirection;
    }

    public virtual void ApplyImpulse(float speed)
    {

    }

    public virtual float GetCurrentSpeed()
    {
        return 0f;
    }

    public virtual Vector2 GetSpeedDirection()
    {
        return _currentSpeedVector;
    }

    Vector2 GetFootPosition(Vector2 center) 
    {
        return center + Vector2.down * _collider.bounds.extents.y;
    }

    /// <summary>
    /// Circle-casts one unit down from the body, skipping the player layer; the last such hit is
    /// returned unless some hit lies within obstacleOffset vertically of the foot point estimated
    /// from its contact direction, in which case the nearest of those wins.
    /// </summary>
    RaycastHit2D GetClosestGroundHit(Transform center, float radius)
    {
        RaycastHit2D [] hits = Physics2D.CircleCastAll(center.position, radius, Vector3.down, 1f);
        RaycastHit2D resultHit = new RaycastHit2D();
        float heightDifference = 100f;

        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit2D hit = hits[i];
            
            if (hit.collider.gameObject.layer != LayerMask.NameToLayer(PhysicalLayers.PLAYER))
            {
                resultHit = hit;
                
                Vector2 vector0 = (hit.centroid - hit.point).normalized;
                Vector2 target = new Vector2(hit.centroid.x - 1f, hit.centroid.y);
                // вектор направления на цель
                Vector2 vector1 = (hit.centroid - target).normalized;
                // текущий угол
                float currentAngle = Vector2.Angle(vector0, vector1);

                // The reference vector is always +x, so a contact straight below gives an angle of
                // 90 and places this foot point one radius below the body.
                Vector3 absoluteFoot = new Vector3(_body.position.x - radius * Mathf.Cos(currentAngle * Mathf.Deg2Rad), _body.position.y - radius * Mathf.Sin(currentAngle * Mathf.Deg2Rad), _body.position.z);

                float currentDifference = Mathf.Abs(hit.point.y - absoluteFoot.y);

                if (currentDifference <= obstacleOffset && currentDifference < heightDifference)
                {
                    resultHit = hit;
                    heightDifference = currentDifference;
                } 
            }
        }
        return resultHit;
    }

    float GetSurfaceAngle(RaycastHit2D surfaceHit)
    {
        if (surfaceHit.collider == null) return 0f;

        Vector2 startPos = new Vector2(surfaceHit.point.x, surfaceHit.point.y + 1f);
        Vector2 target = new Vector2(surfaceHit.point.x, surfaceHit.point.y - this.obstacleOffset) ;
        Vector2 vectorDirection = target - startPos;
        // Reflecting a downward vector about the normal turns it twice the normal's tilt away from
        // up, so halving the angle gives the slope: a flat normal gives 0, a normal tilted 30
        // degrees gives 30.
        Vector2 reflected = Vector2.Reflect(vectorDirection, surfaceHit.normal);
        Vector3 upVector = startPos - surfaceHit.point;
        float result = Vector3.Angle(upVector, reflected) / 2f;

        // AntiClockWise direction
        float side = 0f;
        // Negative when the reflection leans toward +x, so ground rising toward +x gives a
        // positive angle.
        if (reflected.x > 0)
            side = -1f;
        else
            side = 1f;
        result *= side;
        return result;
    }

    bool IsInclineSafe(float incline)
    {
        if (incline >= 0 && incline < 80 || incline <= 0 && incline > -80)
            return true;
        return false;
    }

    bool CheckGrounded(Vector2 origin, float radius)
    {
        // The circle starts one radius above the foot, so its bottom sits at the foot, and travels
        // only obstacleOffset down.
        RaycastHit2D [] hits = Physics2D.CircleCastAll((origin) + (Vector2.up * radius), radius, Vector3.down, obstacleOffset);
        RaycastHit2D resultHit = new RaycastHit2D();
        Vector2 bestPoint = Vector2.zero;
        bool first = false;
        
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit2D hit = hits[i];
            
            if (hit.collider.gameObject.layer != LayerMask.NameToLayer(PhysicalLayers.PLAYER) && !hit.collider.isTrigger)
            {
                Vector2 bestHitPoint = hit.point;
                // A vertical ray on groundLayers from one radius above the contact refines the
                // point and normal; if it misses, the circle-cast hit stands.
                RaycastHit2D pointCast = Physics2D.Raycast(hit.point + (Vector2.up * radius), Vector2.down, 1f, groundLayers.value);
                if (pointCast.collider != null)
                {
                    bestHitPoint = pointCast.point;
                    hit = pointCast;
                }

                // The highest contact wins, and at equal height the one further toward +x.
                if (!first)
                {
                    resultHit = hit;
                    bestPoint = bestHitPoint;
                    first = true;
                }
                else if (bestPoint.y < bestHitPoint.y)
                {
                    resultHit = hit;
                    bestPoint = bestHitPoint;
                }
                else if (bestPoint.y == bestHitPoint.y && bestPoint.x < bestHitPoint.x)
                {
                    resultHit = hit;
                    bestPoint = bestHitPoint;
                }
            }
        }
        Vector2 startPos = new Vector2(resultHit.point.x, resultHit.point.y + 1f);
        Vector2 downVector = resultHit.point - startPos;
        Vector2 reflected = Vector2.Reflect(downVector, resultHit.normal);
        Vector3 upVector = startPos - resultHit.point;
        float resultAngle = Vector3.Angle(upVector, reflected) / 2f;
        float side = 0f;
        if (reflected.x > 0)
            side = -1f;
        else
            side = 1f;
        resultAngle *= side;
        // With no qualifying hit the angle from the default hit is discarded and the body counts
        // as level.
        if (first)
        {
            _angle = resultAngle;
        }
        else
        {
            _angle = 0f;
        }
        return first;
    }

    private Vector2 FixMovement(Vector2 origin, Vector2 direction, float radius)
    {
        Vector2 finalDirection = direction;

        // A short horizontal probe from the +x edge at heightLimit above the origin pulls the step
        // back by obstacleOffset when it meets a solid collider.
        Vector2 fromRayPosition = origin + new Vector2(radius, heightLimit);
        Vector2 toRayPosition = fromRayPosition + new Vector2(obstacleOffset, 0);
        RaycastHit2D hitObstacle = Physics2D.Linecast(fromRayPosition, toRayPosition, (int)groundLayers);

        if (hitObstacle.collider != null && !hitObstacle.collider.isTrigger)
        {
            finalDirection.x = direction.x -= obstacleOffset;
        }

        Vector2 forwardMovementDir = origin + direction;

        float minRayDistance = radius + obstacleOffset;
        // The circle is cast from radius plus obstacleOffset above the intended position down over
        // that same distance, to find ground under the next position.
        Vector2 startRayPosition = new Vector2(forwardMovementDir.x, forwardMovementDir.y + minRayDistance);

        RaycastHit2D hit = Physics2D.CircleCast(startRayPosition, radius, Vector3.down, minRayDistance, (int)groundLayers);
        if (hit.collider != null && !hit.collider.isTrigger)
        {
            // Ground higher than heightLimit above the origin is too tall to step onto, so the
            // step keeps its x and sinks slightly; lower ground moves the body to the cast
            // circle's center at contact.
            if (hit.point.y > origin.y + heightLimit)
                return new Vector2(direction.x, -obstacleOffset);
            finalDirection = hit.centroid - origin;
        }
        return finalDirection;
    }

    /// <summary>
    /// Last slope angle in degrees, positive when rising toward +x, zero in the air.
    /// </summary>
    public float Angle { get { return _angle; } }

    struct RaycastOrigins {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;        
    }
}
