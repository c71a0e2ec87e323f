/*
 * Runs the power-up selection row. Init matches each configured button by id against the power-up
 * category goods from GameRoot.Grow, and marks it available with its balance, purchasable, or
 * unavailable. Every frame the group parent is moved so that it appears over groupTarget as seen
 * through that target's camera. Clicking a bought button plays its tweens, fades the others,
 * spawns a VFX, stops the following by clearing groupTarget, and sends PowerSelected. When the
 * tween finishes, OnButtonFlyOnPlace stores the good as the temporary equip and sends
 * PowerInitialized, while purchasable buttons send PurchaseStart with their id.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using Soomla.Store;

/// <summary>
/// Handles the PowerUp screen
/// </summary>
public class PowerScreenUpUI : MonoBehaviour {

    public List<PowerUpSelectButton> powerUpsButtons;
    public GameObject groupParent;
    public Transform groupTarget;
    /// <summary>
    /// World-space offset added to groupTarget's position before it is projected.
    /// </summary>
    public Vector3 targetOffset;
    public Transform flyTarget;
    public GameObject selectVFX;
    private List<VirtualGood> _powerUpsGoods;
    private List<Vector3> _points = new List<Vector3>();

	void Start () {
	}

    /// <summary>
    /// Repositions the group every frame until UseButton clears groupTarget.
    /// </summary>
    void Update() {
        ArrangeItems();
    }

    public void Init() {
        RealInit();
    }    

    private void ArrangeItems() {
        if (groupTarget == null) {
            return;
        }
        // Target and parent can render through different cameras, so the target is mapped through
        // viewport coordinates to place the parent visually on top of it.
        Camera targetCamera = NGUITools.FindCameraForLayer(groupTarget.gameObject.layer);
        Camera parentCamera = NGUITools.FindCameraForLayer(groupParent.layer);
        Vector3 targetWorldPosition = groupTarget.position + targetOffset;
        Vector3 targetViewportPosition = targetCamera.WorldToViewportPoint(targetWorldPosition);              
        Vector3 parentWorldPosition = parentCamera.ViewportToWorldPoint(targetViewportPosition);  
        
        groupParent.transform.position = parentWorldPosition;   
    }
    private void RealInit() {
        _powerUpsGoods = GameRoot.Grow.GetGoodsByCategory(GrowAssets.POWERUP_CATEGORY.Name);
        for (int i = 0; i < powerUpsButtons.Count; i++) {
            PowerUpSelectButton powerUpButton = powerUpsButtons[i];
            for (int j = 0; j < _powerUpsGoods.Count; j++) {
                VirtualGood powerUpGood = _powerUpsGoods[j];                
                // A button with no matching good is not initialized at all, and the search stops
                // at the first match.
                if (powerUpGood.ID == powerUpButton.id) {
                    InitButton(powerUpButton);
                    // A positive balance takes priority: an owned power-up shows as available with
                    // its count even if another one can't be afforded.
                    if (powerUpGood.GetBalance() > 0) {
                        powerUpButton.Available();
                        powerUpButton.SetBalance(powerUpGood.GetBalance());
                    } else if (powerUpGood.CanAfford()) {
                        powerUpButton.Purchasable();
                    } else {
                        powerUpButton.Unavailable();
                    }
                    break;
                }
            }         
        }
    }

    private void FakeInit() {
        for (int i = 0; i < powerUpsButtons.Count; i++) {
            PowerUpSelectButton powerUpButton = powerUpsButtons[i];
            InitButton(powerUpButton);
            powerUpButton.Available();
            powerUpButton.SetBalance(1);
        }
    }

    /// <summary>
    /// Re-enables the collider that HideButtons turns off and rewinds the three tweens, so a
    /// repeated Init starts every button from its initial look.
    /// </summary>
    private void InitButton(PowerUpSelectButton button) {
        button.Init();
        
        button.GetComponent<Collider>().enabled = true;
        
        button.GetComponent<TweenAlpha>().ResetToBeginning();
        button.GetComponent<TweenAlpha>().enabled = false;
        
        button.GetComponent<TweenTransform>().ResetToBeginning();
        button.GetComponent<TweenTransform>().enabled = false;
        
        button.GetComponent<TweenScale>().ResetToBeginning();
        button.GetComponent<TweenScale>().enabled = false;        
    }

    public void OnButtonToggled() {
        UIToggle toggle = UIToggle.current;
        if (toggle.value) {
        }
    }

    /// <summary>
    /// Eye candy
    /// </summary>
    public void ButtonClick() {
        // UIButton.current is the NGUI button whose click callback is running.
        UIButton curButton = UIButton.current;
        ProcessButton(curButton.GetComponent<PowerUpSelectButton>());
    }

    /// <summary>
    /// MerchantType.bought continues to later stage without purchasing,
    /// MerchantType.purchasable starts purchasing,
    /// MerchantType.unavailable does nothing
    /// </summary>
    private void ProcessButton(PowerUpSelectButton button) {
        switch (button.GetMerchantType) {
            case MerchantType.bought:
                UseButton(button);
                break;
            case MerchantType.purchasable:
                StartPurchasing(button);
                break;
            case MerchantType.unavailable:
                break;
        }
    }

    private void StartPurchasing(PowerUpSelectButton button) {
        // Only hands the good id to the purchase flow; button states are refreshed by the next
        // Init.
        DataTransfer.DataRouter.SendData<string>(DataTransfer.DataType.PurchaseStart, button.id);
    }

    private void UseButton(PowerUpSelectButton button) {
        button.GetComponent<PowerUpSelectButton>().ToggleInfo();
        // Play(true) runs the tween forward, so the clicked button scales and moves while the
        // others fade.
        button.GetComponent<TweenScale>().Play(true);
        button.GetComponent<TweenTransform>().Play(true);
        for (int i = 0; i < powerUpsButtons.Count; i++) {
            PowerUpSelectButton otherButton = powerUpsButtons[i];            
            if (otherButton.gameObject != button.gameObject) {
                otherButton.GetComponent<TweenAlpha>().Play(true);
            }
        }
        // Falls back to the parent's layer when groupTarget is already null, as it is after a
        // first UseButton.
        Camera targetCamera = NGUITools.FindCameraForLayer(groupTarget != null ? groupTarget.gameObject.layer : groupParent.layer);
        Camera parentCamera = NGUITools.FindCameraForLayer(groupParent.layer);
        Vector3 buttonParentWorldPosition = button.transform.position;
        // This is the reverse of ArrangeItems: the button's place seen by the parent camera
        // becomes a world point for the target camera, where the effect spawns.
        Vector3 targetViewportPosition = parentCamera.WorldToViewportPoint(buttonParentWorldPosition);
        Vector3 worldPosition = targetCamera.ViewportToWorldPoint(targetViewportPosition);        
        PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(selectVFX.transform, worldPosition, Quaternion.identity);
        // Clearing the target stops ArrangeItems from moving the group while the selected button
        // flies.
        groupTarget = null;
        DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PowerSelected, true);
    }

    public void OnButtonFlyOnPlace() {
        // UITweener.current is the tween whose finish callback is running; it must sit on the
        // PowerUpSelectButton's object.
        UITweener tweener = UITweener.current;        
        GameRoot.Grow.Instance.SetTemporaryEquipGoodID(tweener.GetComponent<PowerUpSelectButton>().id);
        DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PowerInitialized, true);
    }

    /// <summary>
    /// Fades every button and disables their colliders, so none can be clicked until InitButton
    /// re-enables them.
    /// </summary>
    public void HideButtons() {
        for (int i = 0; i < powerUpsButtons.Count; i++) {
            PowerUpSelectButton otherButton = powerUpsButtons[i];            
            otherButton.GetComponent<TweenAlpha>().Play(true);
            otherButton.GetComponent<Collider>().enabled = false;
        }        
    }
}
