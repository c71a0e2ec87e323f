/*
 * Level button. A click sends its _id as LevelSelect. The setters place the overlay and picture
 * textures, the label and the main sprite, and two switches show the icons group or the
 * coming-soon label.
 */
using UnityEngine;
using DataTransfer;

public class SelectLevelButton : ItemButton {
    public UISprite mainView;
	
    public UITexture overlay;
	public UITexture picture;
	
    public UILabel label;
    public UILabel comingSoon;

    public int index;
    
    public Transform iconsGroup;

    //Sprites
    public Transform coins;
    public Transform rare;
    public Transform powerup;
    public Transform checkpoint;

    void Update(){
    }

    private void OnClick(){
        DataRouter.SendData<string>(DataType.LevelSelect, _id);
    }

    public void SetId(string id){
        _id = id;
    }

	public override void SetPicture(Texture2D texture){
		picture.mainTexture = texture;
	}

    /// <summary>
    /// The main view texture goes to overlay here. mainView is a sprite and changes only through
    /// SetSprite.
    /// </summary>
    public override void SetMainView(Texture2D texture){
        overlay.mainTexture = texture;
    }

    public override void SetLabel(string text){
        label.text = text;
    }

    public void SetSprite(UISprite sprite){
        // Copying the name to the UIButton's normalSprite too makes the button show this sprite
        // when it returns to its normal state.
        mainView.spriteName = sprite.spriteName;

        //Set the outline sprite
        GetComponent<UIButton>().normalSprite = sprite.spriteName;
    }

    public void SwitchIcons(bool value){
        iconsGroup.gameObject.SetActive(value);
    }

    public void SwitchComingSoon(bool value){
        comingSoon.gameObject.SetActive(value);
    }
}
