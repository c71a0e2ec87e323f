/*
 * A do-nothing level state: Initialize is empty and SwitchState only defers to the base.
 */
using UnityEngine;

public class EmptyState : LevelState
{
    public EmptyState(GameManager gameManager) : base(gameManager)
    {
    }

    public override void Initialize()
    {
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    public override LevelState UpdateState(GameManager gameManager)
    {
        return _state;
    }

    protected override void Dispose()
    {
    }
}
