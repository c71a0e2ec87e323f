/*
 * The first level state. Its UpdateState builds a new PrebuildState on every call, so the whole
 * level setup runs inside that constructor before the caller adopts the result.
 */
using UnityEngine;

public class IntroState : LevelState
{
    public IntroState(GameManager gameManager) : base(gameManager)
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
        return new PrebuildState(gameManager);
    }

    protected override void Dispose()
    {
    }
}
