// Stand-in for the Android plugin's Adskit (banners, interstitials, videos): no ad is ever loaded or shown; a video preload fails as offline.
using System;
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class Adskit
	{
		public enum AdProvider { TEST, LIVE }

		public static void addAdView(string id, AdProvider provider, Enum type, Enum position) { }
		public static void setKeywords(int index, string[] keywords) { }
		public static void showAds(int index) { Callbacks.Log("banner " + index + " requested (no ad loaded)"); }
		public static void hideAds(int index) { Callbacks.Log("banner " + index + " hidden"); }
		public static void addInterstitialAd(string id) { }
		public static void preloadInterstitialAd(int index) { }
		public static void showInterstitialAd(int index) { Callbacks.Log("no interstitial to show"); }
		public static void setupVideo(string appId, string zoneId) { }
		public static void addVideo(string id) { }
		public static void preloadVideo(int index)
		{
			if (Callbacks.handler != null) Callbacks.handler.Adskit_onVideoAdFailedToLoad(index);
		}
		public static void showVideo(int index) { Callbacks.Log("no video to show (" + index + ")"); }
	}
}
