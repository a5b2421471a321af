// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): every ad is ready unless the host says none is, and reports the host's result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Host hook: what the next ads report.
		public static ShowResult nextResult = ShowResult.Finished;
		// Host hook: false while no ad is loaded (no network).
		public static bool ready = true;

		public static bool IsReady(string zoneId)
		{
			return ready;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Engine.Print("ad: show " + zoneId + " -> " + nextResult);
			if (options.resultCallback != null)
				options.resultCallback(nextResult);
		}
	}
}
