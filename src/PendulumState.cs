/*
 * Base of the pendulum states: each returns its successor from UpdateState and its current
 * position from CalculatePosition.
 */
using UnityEngine;

public abstract class PendulumState
{
    protected PendulumState _state;

    public abstract PendulumState UpdateState();

    public abstract Vector2 CalculatePosition();
}
