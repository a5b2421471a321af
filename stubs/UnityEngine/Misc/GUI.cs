// Stand-in for Unity's immediate-mode UnityEngine.GUI: buttons are clicked by the host (the engine is not on this machine).
namespace UnityEngine
{
	public static class GUI
	{
		internal static string _clicked;

		// Host hook: a GUI.Button drawn with this label in the next frame reports a click, once.
		public static void Click(string label)
		{
			_clicked = label;
		}

		public static bool Button(Rect position, string text)
		{
			if (text != _clicked)
				return false;
			_clicked = null;
			return true;
		}
	}
}
