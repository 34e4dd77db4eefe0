// Stand-in for the Google Mobile Ads plug-in's API (GoogleMobileAds.Api). No ad service is reached:
// an interstitial is loaded at once, and showing it prints one line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { Console.WriteLine("interstitial " + adUnitId + " shown"); }
		public void Destroy() { loaded = false; }
	}
}
