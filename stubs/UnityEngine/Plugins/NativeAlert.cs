// Stand-in for the NativeAlert plug-in: alerts are printed and the host answers them.
using System;
using UnityEngine;

public static class NativeAlertListener
{
	public static event Action<string> onFinish;

	internal static void Finish(string button)
	{
		if (onFinish != null)
			onFinish(button);
	}
}

namespace NativeAlert
{
	public static class AndroidNativeAlert
	{
		public static void ShowAlert(string title, string message, params string[] buttons)
		{
			Engine.Print("alert: " + title + " / " + message.Replace("\n", "\\n") + " [" + string.Join("] [", buttons) + "]");
		}

		// Host hook: the user taps this button of the alert.
		public static void Answer(string button)
		{
			NativeAlertListener.Finish(button);
		}
	}
}
