// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup (the engine is not on this machine).
namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
