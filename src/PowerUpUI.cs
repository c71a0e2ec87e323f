/*
 * Drives the in-game power-up button. The Select methods pick which toggle screen, treasure, hunt
 * or focus, is shown through ToggleScreen. Activate, Deactivate, StandBy and SetProgress forward
 * to the PowerUpProgressButton on the on-state of the toggle object that ToggleScreen last chose.
 * The duration, cooldown and charge labels are formatted and shown or hidden here, and any label
 * left unassigned is skipped.
 */
using UnityEngine;

/// <summary>
/// Handles special power UP button graphics (button, icon, counters)
/// </summary>
public class PowerUpUI : UIManager {

    public UILabel durationLabel;
    public UILabel cooldownLabel;
    public UILabel chargeLabel;

	void Start() {
        // The screen starts with no power-up toggle object shown.
        ToggleScreen(ToggleUIObjects.Empty);
	}
	
	void Update() {
	
	}
    /// <summary>
    /// Toggle button state: color background and progress bar to green
    /// </summary>
    public virtual void ActivateButton() {
        // Uses the toggle object chosen by the last ToggleScreen call, so a Select method must
        // have run first.
        _currentToggleObject.stateOn.GetComponent<PowerUpProgressButton>().Active();
    }
    /// <summary>
    /// Toggle button state: color background and progress bar to red
    /// </summary>
    public virtual void DeactivateButton() {
        _currentToggleObject.stateOn.GetComponent<PowerUpProgressButton>().Inactive();
    }
    /// <summary>
    /// Toggle button state: color background and progress bar to white (default)
    /// </summary>
    public virtual void StandByButton() {
        _currentToggleObject.stateOn.GetComponent<PowerUpProgressButton>().StandBy();
    }

    public virtual void SelectTreasure() {
        ToggleScreen(ToggleUIObjects.TreasurePower);
    }
    public virtual void SelectHunt() {
        ToggleScreen(ToggleUIObjects.HuntPower);
    }
    public virtual void SelectFocus() {
        ToggleScreen(ToggleUIObjects.FocusPower);
    }
    public virtual void HideButton() {
        // HideButton only switches the current toggle off; it does not change which object is
        // current.
        if (_currentToggleObject != null) {
            _currentToggleObject.Toggle(false);        
        }
    }
    public virtual void SetDurationLeft(float value) {
        // The minutes field is always 0 and the value fills the two-digit seconds field, so 7.4
        // shows as "0:07" and 7.6 as "0:08".
        durationLabel.text = string.Format("{0:0}:{1:00}", 0, value);
    }
    public virtual void SetCooldownLeft(float value) {
        cooldownLabel.text = string.Format("{0:0}:{1:00}", 0, value);        
    }
    public virtual void SetChargeLeft(int value) {
        chargeLabel.text = value.ToString();
    }
    public virtual void SetProgress(float value) {
        _currentToggleObject.stateOn.GetComponent<PowerUpProgressButton>().UpdateProgress(value);
    }
    public virtual void ToggleCounters(bool value) {
        // Unity object truthiness skips labels that are not assigned, so a screen may omit any
        // counter.
        if (durationLabel) durationLabel.gameObject.SetActive(value);
        if (cooldownLabel) cooldownLabel.gameObject.SetActive(value);
        if (chargeLabel) chargeLabel.gameObject.SetActive(value);
    }
    public virtual void ShowCounters() {
        if (durationLabel) durationLabel.gameObject.SetActive(true);
        if (cooldownLabel) cooldownLabel.gameObject.SetActive(true);
        if (chargeLabel) chargeLabel.gameObject.SetActive(true);
    }
    public virtual void HideCounters() {
        if (durationLabel) durationLabel.gameObject.SetActive(false);
        if (cooldownLabel) cooldownLabel.gameObject.SetActive(false);
        if (chargeLabel) chargeLabel.gameObject.SetActive(false);
    }
    
}
