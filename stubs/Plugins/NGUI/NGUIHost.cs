// Stand-in for NGUI's UICamera: the host-only helper that delivers a touch (click or press) to a UI object.
using UnityEngine;

namespace UnityStandIn
{
	public static class NGUIHost
	{
		static bool Touchable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Collider col = go.GetComponent<Collider>();
			return col == null || col.enabled;
		}

		public static void Click(GameObject go)
		{
			if (!Touchable(go)) return;
			UIButton button = go.GetComponent<UIButton>();
			if (button != null && !button.isEnabled) return;
			// a uGUI Toggle flips before its handlers (wired to OnClick) run
			UnityEngine.UI.Toggle uiToggle = go.GetComponent<UnityEngine.UI.Toggle>();
			if (uiToggle != null) uiToggle.isOn = !uiToggle.isOn;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			if (button != null && button.enabled)
			{
				UIButton.current = button;
				// run as UIButton's OnClick message: an exception of a delegate is logged
				try { EventDelegate.Execute(button.onClick); }
				catch (System.Exception e) { Engine.Report(e); }
				UIButton.current = null;
			}
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null && toggle.enabled)
			{
				UIToggle.current = toggle;
				toggle.value = !toggle.value;
			}
		}
	}
}
