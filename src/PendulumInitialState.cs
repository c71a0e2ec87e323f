/*
 * Derives a pendulum's starting geometry from the manager's pivot and start position. The string
 * length is the distance between them, the angle is measured from straight below the pivot, and
 * the target swing angle is raised to the next step of the limit angle. The state draws at the
 * start position, and its first UpdateState hands these three values to a new
 * PendulumRecalculationState.
 */
using UnityEngine;

public class PendulumInitialState : PendulumState
{
    private Vector2 _pivot;
    private Vector2 _startPos;
    private float _stringLength;
    private float _currentAngle;
    private float _desiredSwingAngle;

    private PendulumStateManager _manager;

    private float _minStartAngleLimit = 4f;

    private float _limitAngle = 4f;

    public float percentThreshold = 30f;

    public PendulumInitialState(PendulumStateManager manager)
    {
        _state = this;

        _manager = manager;
        _startPos = _manager.startPos;
        _pivot = _manager.pivot;
        _limitAngle = _manager.limitAngle;

        Vector2 pivotStartDiff = (_pivot - _startPos).normalized;
        Vector2 verticalPivotPosition = new Vector2(_pivot.x, _pivot.y - 1f);
        Vector2 verticalPivotStartDiff = (_pivot - verticalPivotPosition).normalized;

        float distance = Mathf.Sqrt(Vector2.SqrMagnitude(_pivot - _startPos));
        float angle = Vector2.Angle(pivotStartDiff, verticalPivotStartDiff);
        angle = GetSafeAngle(angle);

        float currentStartAngle = angle;
        float desiredSwingAngle = _limitAngle;

        // Raises the target in steps of 30 percent of the limit. With limit 80 and a start angle
        // of 20 the ratio is 25%, below the first 30% step, so the target becomes 24. A start of
        // 50 (62.5%) becomes 72. A start of 75 (93.75%) passes no step and keeps 80. A negative
        // start angle gives a negative ratio and so always the first step.
        float percentage = (currentStartAngle / _limitAngle) * 100f;

        if (percentage < 100)
        {
            int stepCount = Mathf.FloorToInt(100f / percentThreshold);

            for (int i = 1; i <= stepCount; i++)
            {
                float stepPercentage = 0f;

                stepPercentage = percentThreshold * i;

                if (percentage < stepPercentage)
                {
                    float angleThreshold = (stepPercentage / 100f) * _limitAngle;
                    desiredSwingAngle = angleThreshold;
                    break;
                }
            }
        }

        _stringLength = distance;
        _desiredSwingAngle = desiredSwingAngle;
        _currentAngle = angle;
    }

    public override PendulumState UpdateState()
    {
        _state = new PendulumRecalculationState(_stringLength, _desiredSwingAngle, _currentAngle, _manager);

        return _state;
    }

    public override Vector2 CalculatePosition()
    {
        return _startPos;
    }

    /// <summary>
    /// Vector2.Angle is never negative, so only the 0–4 range is replaced, by 2, which keeps the
    /// angle off zero. The sign then marks the side: it is negative when the start is right of the
    /// pivot.
    /// </summary>
    private float GetSafeAngle(float angle)
    {
        float outputAngle = angle;

        if ( (angle <= _minStartAngleLimit && angle >= 0f) || 
            (angle >= -_minStartAngleLimit && angle <= 0f)
        )
        {
            outputAngle = 2f;
        }

        if (_startPos.x > _pivot.x)
        {
            outputAngle *= -1f;
        }

        return outputAngle;
    }
}
