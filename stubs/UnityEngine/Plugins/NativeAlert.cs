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
		private static string[] _buttons;

		public static void ShowAlert(string title, string message, params string[] buttons)
		{
			_buttons = buttons;
			Engine.Print("alert: " + title + " / " + message.Replace("\n", "\\n") + " [" + string.Join("] [", buttons) + "]");
		}

		// Host hook: the user taps this button of the open alert, which closes it.
		public static void Answer(string button)
		{
			if (_buttons == null || Array.IndexOf(_buttons, button) < 0)
			{
				Engine.Print("player: no open alert with " + button);
				return;
			}
			_buttons = null;
			NativeAlertListener.Finish(button);
		}
	}
}
