/*
 * Swings the pendulum without end around the manager's pivot; UpdateState returns this same state
 * every time.
 */
using UnityEngine;

public class PendulumSwingState : PendulumState
{
    private PendulumStateManager _manager;

    private Vector2 _offsetPosition;

    private float _stringLength;
    private float _currentAngle;
    private float _angularVelocity;
    private float _angularAcceleration;

    public float speed = 0.1f;

    public PendulumSwingState(float currentAngle, 
        float angularVelocity,
        float angularAcceleration,
        float stringLength,
        PendulumStateManager manager)
    {
        _manager = manager;

        _currentAngle = currentAngle;
        _angularVelocity = angularVelocity;
        _angularAcceleration = angularAcceleration;
        _stringLength = stringLength;
        _offsetPosition = _manager.pivot;
        speed = _manager.speed;
        _state = this;
    }

    public override PendulumState UpdateState()
    {
        return _state;
    }

    /// <summary>
    /// Each call is one integration step. The acceleration comes from gravity.y and the sine of the
    /// angle, and the velocity grows by that acceleration without time scaling. The angle then
    /// advances by velocity × speed × Time.deltaTime. Nothing damps the velocity, and since
    /// Physics.gravity.y is negative by default, the acceleration pulls the angle back toward zero.
    /// </summary>
    public override Vector2 CalculatePosition()
    {
        float sin = Mathf.Sin(_currentAngle * Mathf.Deg2Rad);
        _angularAcceleration = (Physics.gravity.y / _stringLength) * sin;
        _angularVelocity += _angularAcceleration;

        _currentAngle += _angularVelocity * speed * Time.deltaTime;
        float positionX = _offsetPosition.x + _stringLength * Mathf.Sin(-_currentAngle * Mathf.Deg2Rad);
        float positionY = _offsetPosition.y - _stringLength * Mathf.Cos(_currentAngle * Mathf.Deg2Rad);

        return new Vector2(positionX, positionY);
    }
}
