/*
 * Built from a root GameObject; it holds no state.
 */
using UnityEngine;

public class HeRaycastor
{
	public HeRaycastor(GameObject root)
	{
	}
}
