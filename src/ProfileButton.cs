/*
 * Profile entry. Id is overridden to use the public id field instead of the base _id, SetIcon and
 * SetPicture both set the icon texture, and Click raises ClickEvent with itself.
 */
using UnityEngine;

public class ProfileButton : ItemButton {
    public UITexture icon;
    public UILabel upperLabel;

    //Description
    public UILabel nameLabel;
    
    public string id;

    public override void SetLabel(string text){
        nameLabel.text = text;
    }

    public void SetIcon(Texture2D texture){
        icon.mainTexture = texture;
    }

    public override void SetMainView(Texture2D texture){
    }

    public override void SetPicture(Texture2D texture){
        icon.mainTexture = texture;
    }

    public override string Id{
        get{ return id; }
        set{ id = value; }
    }

    #region Click Action
    public void Click(){
        SendClickEvent();
    }

    override protected void SendClickEvent(){
        base.SendClickEvent();
    }
    #endregion
}
