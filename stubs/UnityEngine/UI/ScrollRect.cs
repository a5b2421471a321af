// Stand-in for Unity's UnityEngine.UI.ScrollRect (the engine is not on this machine).
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public Scrollbar verticalScrollbar;
		private float _verticalNormalizedPosition;

		// The scroll place; the vertical scrollbar follows it, as in Unity.
		public float verticalNormalizedPosition
		{
			get { return _verticalNormalizedPosition; }
			set
			{
				_verticalNormalizedPosition = value;
				if (verticalScrollbar != null)
					verticalScrollbar.value = value;
			}
		}
	}
}
