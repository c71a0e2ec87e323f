/*
 * Power-up slot button. A click sends sendDataType as true and shows the pressed sprite. Active
 * pulses a scale tween and attaches a copy of vfx, Inactive undoes both, and UpdateProgress drains
 * the sprite fill.
 */
using UnityEngine;
using DataTransfer;

public class PowerUpProgressButton : MonoBehaviour {
    public GameObject vfx;
    public SlotType type;
    public DataType sendDataType = DataType.PowerActivated;

    private TweenScale tweenScale;
    private TweenAlpha tweenAlpha;

    private UISprite uiSprite;
    private UIButton uiButton;

    private GameObject _activeVfx;

    void OnEnable(){
        Init();
    }

    // Use this for initialization
    public void Init(){
        tweenScale = GetComponent<TweenScale>();

        uiSprite = GetComponent<UISprite>();
        uiButton = GetComponent<UIButton>();

        SetButtonNormalSprite();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void UpdateProgress(float value){
        // Progress is inverted into fill: a value of 0.25 leaves 0.75 of the sprite filled, and 1
        // empties it.
        float inverted = 1 - value;
        GetComponent<UISprite>().fillAmount = inverted; 
    }

    public void Active(){
        Init();
        tweenScale.enabled = true;
        tweenScale.PlayForward();

        SetButtonPressedSprite();

        //vfx
        _activeVfx = Instantiate(vfx, transform.position, Quaternion.identity);
        // Parenting the copy to the button keeps it with the button until Inactive destroys it.
        _activeVfx.transform.parent = transform;
    }

    public void Inactive(){
        tweenScale.ResetToBeginning();
        tweenScale.enabled = false;

        SetButtonNormalSprite();

        Destroy(_activeVfx);
    }

    public void StandBy(){
    }

    private void OnClick(){
        DataRouter.SendData<bool>(sendDataType, true);
        SetButtonPressedSprite();
    }

    private void SetButtonNormalSprite(){
        if(uiButton != null && uiSprite != null){
            uiSprite.spriteName = uiButton.normalSprite;
        }
    }

    private void SetButtonPressedSprite(){
        if(uiButton != null && uiSprite != null){
            uiSprite.spriteName = uiButton.pressedSprite;
        }
    }

    private void MoveInSlot(){
        GetComponent<TweenTransform>().Play(true);
    }
}
