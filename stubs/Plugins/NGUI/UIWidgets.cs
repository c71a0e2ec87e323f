// Stand-in for NGUI: the widgets (rect, widget, sprite, texture, label, panel, root); they hold their values, nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3 p = transform.position;
			return new Vector3[] { p, p, p, p };
		}
	}
}

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	Texture mTexture;

	public virtual Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public override Vector3[] worldCorners
	{
		get
		{
			// Corners are spread around the transform as if the pivot were the centre, unlike
			// NGUI, where the widget's pivot sets where the rectangle lies.
			float x = width * 0.5f, y = height * 0.5f;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(-x, -y, 0f)),
				transform.TransformPoint(new Vector3(-x, y, 0f)),
				transform.TransformPoint(new Vector3(x, y, 0f)),
				transform.TransformPoint(new Vector3(x, -y, 0f)),
			};
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : UIRect
{
}

public class UIRoot : MonoBehaviour
{
}
