/*
 * World selection button: a click routes its inherited _id under sendedDataType, which is
 * WorldSelect unless set. The picture goes to the underlay sprite and the main view to mainView.
 */
using UnityEngine;
using DataTransfer;

public class WorldButton : ItemButton 
{
	public UISprite mainView;
	public UISprite underlay;
	public UISprite unknownOverlay;
	public UISprite lockedOverlay;
	public UILabel label;
	public int index;

	public DataType sendedDataType = DataType.WorldSelect;

	void OnClick()
	{
		DataRouter.SendData(sendedDataType, _id);
	}

	public void SetId(string id)
	{
		_id = id;
	}

	public override void SetPicture(Texture2D texture)
	{
		underlay.mainTexture = texture;
	}

	public override void SetMainView(Texture2D texture)
	{
		mainView.mainTexture = texture;
	}

	public override void SetLabel(string text)
	{
		label.text = text;
	}
}
