/*
 * Skin entry. It sets the title and the main picture, ignores SetMainView, and raises ClickEvent
 * on an NGUI click. Switch only calls the base button enable.
 */
using UnityEngine;

public class SkinButton : ItemButton {
    public UITexture mainPicture;
    public UITexture underlay;

    public Transform overlay;
    
    public UILabel title;
    public UILabel cost;
	
	void OnEnable () {
	}

	void OnDisable () {
    }

    public override void SetLabel(string text){
        title.text = text;
    }

    public override void SetMainView(Texture2D texture){}

    public override void SetPicture(Texture2D texture){
        mainPicture.mainTexture = texture;
    }   


    public void SwitchAvailability(bool value){
        // Inverted: an available skin hides the overlay, and an unavailable one shows it.
        overlay.gameObject.SetActive(!value);
    }

    #region click action

    private void OnClick(){
        SendClickEvent();
    }


    override public void Switch(bool state){
        base.Switch(state);
    }
    #endregion
}
