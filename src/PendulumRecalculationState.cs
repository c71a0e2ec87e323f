/*
 * Walks the angle back from the target swing angle toward the actual start angle in repeated
 * gravity steps, summing an angular velocity along the way. It places the pendulum at the
 * resulting angle. On the next UpdateState, that angle, the velocity and the last acceleration
 * seed a PendulumSwingState.
 */
using UnityEngine;

public class PendulumRecalculationState : PendulumState
{
    private PendulumStateManager _manager;

    private float _stringLength;
    private float _currentAngle;
    private float _desiredSwingAngle;

    private float _angularVelocity;
    private float _angularAcceleration;

    private Vector2 _recalculatedPosition;

    public float recalculationSpeed = 1f;

    public float percentThreshold = 30f;

    public PendulumRecalculationState(
        float stringLength,
        float desiredSwingStartAngle, 
        float currentAngle,
        PendulumStateManager manager)
    {
        _state = this;
        _manager = manager;

        _stringLength = stringLength;
        _desiredSwingAngle = desiredSwingStartAngle;
        _currentAngle = currentAngle;

        RecalculateAngle(_desiredSwingAngle, _currentAngle);
    }

    public override PendulumState UpdateState()
    {
        _state = new PendulumSwingState(_currentAngle, _angularVelocity, _angularAcceleration, _stringLength, _manager);

        return _state;
    }

    public override Vector2 CalculatePosition()
    {
        return _recalculatedPosition;
    }

    /// <summary>
    /// Each loop step adds gravity.y / length × sin(loop angle) to the velocity and moves the
    /// angle by velocity × recalculationSpeed, swinging from the target angle until it passes the
    /// start angle.
    /// </summary>
    private void RecalculateAngle(float desiredSwingStartAngle, float currentAngle)
    {
        float outputAngle = desiredSwingStartAngle;
        float approximateAngularAcceleration = 0f;
        float approximateAngularVelocity = 0f;

        if (desiredSwingStartAngle < 0)
        {
            while (outputAngle < currentAngle)
            {
                float sin = Mathf.Sin(outputAngle * Mathf.Deg2Rad);
                approximateAngularAcceleration = (Physics.gravity.y / _stringLength) * sin;
                approximateAngularVelocity += approximateAngularAcceleration;
                outputAngle += approximateAngularVelocity * recalculationSpeed;
            }
        }
        else
        {
            while (outputAngle > currentAngle)
            {
                float sin = Mathf.Sin(outputAngle * Mathf.Deg2Rad);
                approximateAngularAcceleration = (Physics.gravity.y / _stringLength) * sin;
                approximateAngularVelocity += approximateAngularAcceleration;
                outputAngle += approximateAngularVelocity * recalculationSpeed;
            }
        }

        _angularAcceleration = approximateAngularAcceleration;
        _angularVelocity = approximateAngularVelocity;
        _currentAngle = outputAngle;

        // Angles are in degrees. This position is measured from the manager's start position, and
        // a positive angle places it to the left.
        float positionX = _manager.startPos.x + _stringLength * Mathf.Sin(-_currentAngle * Mathf.Deg2Rad);
        float positionY = _manager.startPos.y - _stringLength * Mathf.Cos(_currentAngle * Mathf.Deg2Rad);

        _recalculatedPosition = new Vector2(positionX, positionY);

        Debug.Log(outputAngle.ToString());
    }
}
