// Stand-in for the SPShareUtility plug-in: shares are printed.
using UnityEngine;

public static class SPShareUtility
{
	public static void TwitterShare(string message, Texture2D texture)
	{
		Engine.Print("share: twitter \"" + message + "\"" + Image(texture));
	}

	public static void FacebookShare(string message, Texture2D texture)
	{
		Engine.Print("share: facebook \"" + message + "\"" + Image(texture));
	}

	private static string Image(Texture2D texture)
	{
		return " image=" + (texture == null ? "" : texture.width + "x" + texture.height);
	}
}
