/*
 * Power-up picker with three visual states. Unavailable, Purchasable and Available each copy the
 * sprite name and colour of a reference sprite, set the button's default colour and enabled state,
 * show exactly one info group, and record a MerchantType that GetMerchantType returns.
 */
using UnityEngine;
using DataTransfer;

public class PowerUpSelectButton : MonoBehaviour {
    
    [Header("General")]
    public DataType powerUpType;
    public bool skipable;
    public string id;

    [Header("Available")]
    public UISprite availableSprite;
    public GameObject balanceGroup;
    public UILabel balanceLabel;

    [Header("Purchase")]
    public UISprite purchasableSprite;
    public GameObject purchaseGroup;

    [Header("Unavailable")]
    public UISprite unavailableSprite;
    public GameObject unavailableGroup;

    //Caches
    private UISprite _sprite;
    private UIButton _button;

    private MerchantType _merchantType;

    /// <summary>
    /// Must run before any state method, because those methods use the cached _sprite and _button
    /// without null checks.
    /// </summary>
    public void Init(){
        _sprite = GetComponent<UISprite>();
        _button = GetComponent<UIButton>();
    }

    private void OnClick(){
    }

    #region Visual
    public void SetBalance(int balance){
        if(balanceLabel != null){
            balanceLabel.text = balance.ToString();
        }
    }

    public void Unavailable(){
        _button.isEnabled = false;
        // Setting defaultColor as well keeps the button from tinting back to an older colour when
        // a hover or press ends.
        _button.defaultColor = unavailableSprite.color;
        
        _sprite.spriteName = unavailableSprite.spriteName;
        _sprite.color = unavailableSprite.color;

        balanceGroup.SetActive(false);
        purchaseGroup.SetActive(false);
        unavailableGroup.SetActive(true);

        _merchantType = MerchantType.unavailable;
    }

    public void Purchasable(){
        _button.isEnabled = true;
        _button.defaultColor = purchasableSprite.color;

        _sprite.spriteName = purchasableSprite.spriteName;
        _sprite.color = purchasableSprite.color;   

        balanceGroup.SetActive(false);
        purchaseGroup.SetActive(true);
        unavailableGroup.SetActive(false);
        
        _merchantType = MerchantType.purchasable;     
    }

    public void Available(){
        _button.isEnabled = true;
        _button.defaultColor = availableSprite.color;

        _sprite.spriteName = availableSprite.spriteName;
        _sprite.color = availableSprite.color;

        balanceGroup.SetActive(true);
        purchaseGroup.SetActive(false);
        unavailableGroup.SetActive(false);

        // Available is recorded as MerchantType.bought, not as a value named after the state.
        _merchantType = MerchantType.bought;
    }

    public void ToggleInfo(){
        // Flips only the balance group, whatever the current state. In the Purchasable state this
        // can show the balance beside the purchase group.
        balanceGroup.SetActive(!balanceGroup.activeSelf);
    }

    public MerchantType GetMerchantType{
        get {
            return _merchantType;
        }
    }

    #endregion
}
