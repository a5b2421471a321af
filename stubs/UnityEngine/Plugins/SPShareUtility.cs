// Stand-in for the SPShareUtility plug-in: shares are printed.
using UnityEngine;

public static class SPShareUtility
{
	public static void TwitterShare(string message, Texture2D texture)
	{
		Engine.Print("share: twitter \"" + message + "\"");
	}

	public static void FacebookShare(string message, Texture2D texture)
	{
		Engine.Print("share: facebook \"" + message + "\"");
	}
}
