/*
 * Character choice button. A click sends its _id under sendedDataType, which defaults to
 * CharacterSelected. The label is stored in _name but not shown, and Select turns its NGUI
 * UIToggle on.
 */
using UnityEngine;
using DataTransfer;

public class SelectCharacterButton : ItemButton {
    public UITexture mainView;

	public UITexture overlay;
	public UITexture picture;
    
    private string _name;
    
	public DataType sendedDataType = DataType.CharacterSelected;

    private void OnClick(){
        SendData();
    }

    public void SendData(){
        // Public, so code can send the same selection without a click.
        DataRouter.SendData<string>(sendedDataType, _id);
    }

    public void SetId(string id){
        _id = id;
    }

    public string GetId(){
        return _id;
    }

	public override void SetPicture(Texture2D texture){
		picture.mainTexture = texture;
	}

    public override void SetMainView(Texture2D texture){
        mainView.mainTexture = texture;
    }

    public override void SetLabel(string text){
        _name = text;
    }

    public void Select(){
        GetComponent<UIToggle>().value = true;
    }
}
