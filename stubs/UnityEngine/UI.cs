// Stand-in for the Unity engine's UI: the text and image colours that the scripts fade.
namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : MonoBehaviour {
		public Color color = new Color(1, 1, 1, 1);
	}
}
