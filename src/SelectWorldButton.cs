/*
 * World button. A click sends its _id under sendedDataType, which defaults to WorldSelect.
 * SetMainView fills overlay and SetPicture fills picture.
 */
using UnityEngine;
using DataTransfer;

public class SelectWorldButton : ItemButton {
    public UITexture overlay;
	public UITexture picture;
    
    public UILabel label;

    public int index;

    public DataType sendedDataType = DataType.WorldSelect;

    void Update(){
    }

    private void OnClick(){
        DataRouter.SendData<string>(sendedDataType, _id);
    }

    public void SetId(string id){
        _id = id;
    }

	public override void SetPicture(Texture2D texture){
		picture.mainTexture = texture;
	}

    public override void SetMainView(Texture2D texture){
        overlay.mainTexture = texture;
    }

    public override void SetLabel(string text){
        label.text = text;
    }
}
