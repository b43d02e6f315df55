// Stand-in for the mobile ad network: a banner ad and interstitial ads.
using UnityEngine;

public class AdService
{
	private bool bInterstitial;

	public void ShowBanner()
	{
		Debug.Log("ad banner shown");
	}

	public void HideBanner()
	{
		Debug.Log("ad banner hidden");
	}

	public void LoadInterstitial()
	{
		bInterstitial = true;
		Debug.Log("ad interstitial loaded");
	}

	public void ShowInterstitial()
	{
		Debug.Log(bInterstitial ? "ad interstitial shown" : "ad interstitial: none loaded");
		bInterstitial = false;
	}
}
