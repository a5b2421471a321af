// Stand-in for the game's ad plug-in component AdsManager (banner, rectangle and interstitial ads): it keeps what is shown.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public bool bannerShown { get; private set; }
	public bool rectangleShown { get; private set; }

	public void ShowBanner()
	{
		bannerShown = true;
		Engine.Print("ads: show banner");
	}

	public void HideBanner()
	{
		bannerShown = false;
		Engine.Print("ads: hide banner");
	}

	public void ShowRectangle()
	{
		rectangleShown = true;
		Engine.Print("ads: show rectangle");
	}

	public void HideRectangle()
	{
		rectangleShown = false;
		Engine.Print("ads: hide rectangle");
	}

	public void ShowInterstitial()
	{
		Engine.Print("ads: show interstitial");
	}
}
