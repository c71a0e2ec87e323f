// Stand-in for NGUI: UIGrid, UIScrollView, UICenterOnChild and UICenterOnClick, laid out plainly in transforms.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal }

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public OnReposition onReposition;

	// An enabled grid lays itself out once on its next frame, then switches itself off.
	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
		if (onReposition != null) onReposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	// Where the view's centre lies in the scroll view's own space: moving the content shifts it back.
	public Vector3 clipOffset;

	public Vector3 viewCenter
	{
		get { return transform.TransformPoint(clipOffset); }
	}

	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
			Bounds b = new Bounds(transform.InverseTransformPoint(widgets[0].transform.position), Vector3.zero);
			foreach (UIWidget w in widgets)
				foreach (Vector3 corner in w.worldCorners) b.Encapsulate(transform.InverseTransformPoint(corner));
			return b;
		}
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		clipOffset -= relative;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}

	public void ResetPosition()
	{
		MoveRelative(clipOffset);
	}

	// NGUI updates its scroll bars here; there are none to update.
	public void UpdatePosition()
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIScrollView view = null;
		for (Transform t = transform; t != null && view == null; t = t.parent) view = t.GetComponent<UIScrollView>();
		if (view == null || target == null) return;
		view.MoveAbsolute(view.viewCenter - target.position);
	}
}

public class UICenterOnClick : MonoBehaviour
{
	public void InvokeClick()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UICenterOnChild center = t.GetComponent<UICenterOnChild>();
			if (center != null)
			{
				center.CenterOn(transform);
				return;
			}
		}
	}
}
