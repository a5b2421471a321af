// Stand-in for Unity's Standard Assets image effect Grayscale: only enabled or not, nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : UnityEngine.MonoBehaviour { }
}
