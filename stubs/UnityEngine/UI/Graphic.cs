// Stand-in for Unity's UnityEngine.UI Graphic, Image and Text: they keep what would be drawn (the engine is not on this machine).
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		// Placeholder sprites have no size, so the laid-out height is 0 and the native size changes nothing.
		public float preferredHeight { get { return 0f; } }

		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}
}
