/*
 * Slot state for a power that cannot be used: Initialize deactivates the button, hides the
 * counters and sets progress to 1, and UpdateState returns itself, so it never changes state on
 * its own.
 */
using UnityEngine;

public class PowerInactiveState : PowerState.PowerSlotState, PowerState.IInactiveState
{
    public PowerInactiveState()
        : base()
    {

    }

    public override void Initialize(PowerUpSlot slot)
    {
        base.Initialize(slot);
        _slot.ui.DeactivateButton();
        _slot.ui.HideCounters();
        _slot.ui.SetProgress(1);       
    }

    public override PowerState.PowerSlotState UpdateState(PowerUpSlot slot)
    {
        return this;
    }

    public override void TrySwitchState()
    {

    }

    public override void Dispose()
    {

    }
}
