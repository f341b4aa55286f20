// Stand-in for Google Mobile Ads, which can't be had here. No ad network: LoadAd makes the ad
// ready and Show writes a line. It sells nothing and checks nothing.
using System;

namespace GoogleMobileAds.Api {
	public static class MobileAds { public static void Initialize(string appId) { } }

	public class AdRequest {
		public class Builder { public AdRequest Build() => new(); }
	}

	public class InterstitialAd(string adUnitId) {
		bool loaded;
		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Show() => Console.WriteLine("interstitial ad " + adUnitId);
	}
}
