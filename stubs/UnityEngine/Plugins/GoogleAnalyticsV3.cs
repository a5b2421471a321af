// Stand-in for the Google Analytics plug-in component GoogleAnalyticsV3: events are printed.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	private void Awake()
	{
		instance = this;
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Engine.Print("analytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
