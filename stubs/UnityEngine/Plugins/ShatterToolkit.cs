// Stand-in for the Shatter Toolkit's Point (used by the game's ShatterToolkit.Edge).
using UnityEngine;

namespace ShatterToolkit
{
	public class Point
	{
		public Vector3 position;
	}
}
