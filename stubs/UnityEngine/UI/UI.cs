// Stand-in for the game engine's UI components (UnityEngine.UI): nothing renders here, so a
// component only keeps what the scripts set, and the start prints the texts.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public int fontSize;
		public Font font;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
