// Stand-in for the SocialWorker plug-in (SWorker): posts are printed and succeed.
using System;
using UnityEngine;

namespace SWorker
{
	public enum SocialWorkerResult { Success, NotAvailable, Error }

	public static class SocialWorker
	{
		public static void PostTwitter(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Post("twitter", message, imagePath, onResult);
		}

		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Post("line", message, imagePath, onResult);
		}

		private static void Post(string service, string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			Engine.Print("share: " + service + " \"" + message + "\" image=" + imagePath);
			onResult(SocialWorkerResult.Success);
		}
	}
}
