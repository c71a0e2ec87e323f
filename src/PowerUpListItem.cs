/*
 * Power-up list entry. It sets its name label, icon sprite and cost text, ignores both texture
 * setters, and ShowDescription raises the base ClickEvent with itself.
 */
using UnityEngine;

public class PowerUpListItem : ItemButton {
    public UISprite icon;

    public Transform upgradeableGroup;
    public UILabel upperLabel;
    public UILabel cost;

    //Description
    public UILabel nameLabel;

    public override void SetLabel(string text){
        nameLabel.text = text;
    }

    public override void SetMainView(Texture2D texture){}

    public override void SetPicture(Texture2D texture){}

    public void SetIcon(string iconName){
        icon.spriteName = iconName;
    }

    /// <summary>
    /// Cost reads and writes the label text directly, so it holds a display string, not a number.
    /// </summary>
    public string Cost{
        get{ return cost.text; }
        set{ cost.text = value; }
    }

    #region Click Action
    public void ShowDescription(){
        SendClickEvent();
    }

    override protected void SendClickEvent(){
        base.SendClickEvent();
    }
    #endregion
}
