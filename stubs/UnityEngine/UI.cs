// Stand-in for Unity UI (uGUI): Text and Toggle as value storage.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn { get; set; }
	}
}
