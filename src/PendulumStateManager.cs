/*
 * Drives the pendulum through its states. Move advances the state first and only then asks for a
 * position, so the first call returns the recalculated position and every later call returns a
 * swing position.
 */
using UnityEngine;

public class PendulumStateManager
{
    public Vector2 pivot;
    public Vector2 startPos;

    private PendulumState _state;

    public float speed = 0.1f;

    public float recalculationSpeed = 1f;

    public float damping = 1f;

    public float percentThreshold = 30f;

    public float recalculationAngle = 4f;

    public float limitAngle = 80f;

    public float minStartAngleLimit = 4f;

    /// <summary>
    /// The fields are set before the initial state is built because its constructor reads startPos,
    /// pivot and limitAngle.
    /// </summary>
    public PendulumStateManager(Vector2 startPosition, Vector2 pivotPosition,
        float limitAngleArg, float speedArg, float recalculationSpeedArg)
    {
        limitAngle = limitAngleArg;
        speed = speedArg;
        recalculationSpeed = recalculationSpeedArg;
        startPos = startPosition;
        pivot = pivotPosition;
        _state = new PendulumInitialState(this);
    }

    public Vector2 Move()
    {
        _state = _state.UpdateState();
        return _state.CalculatePosition();
    }
}
