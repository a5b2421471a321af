/*
 * Starts the owner's coroutine named by method, passing one float argument.
 */
using UnityEngine;

public static class HeCoroutine
{
	public static void Start(MonoBehaviour owner, string method, float arg)
	{
		owner.StartCoroutine(method, arg);
	}
}
