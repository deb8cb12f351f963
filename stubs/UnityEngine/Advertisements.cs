// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; Show answers Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool testAdReady;

		public static bool isSupported { get { return true; } }
		public static void Initialize(string gameId, bool testMode) { Debug.Log("[UnityAds] initialize " + gameId + (testMode ? " (test mode)" : "")); }
		public static bool isReady() { return testAdReady; }

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = testAdReady ? ShowResult.Finished : ShowResult.Failed;
			testAdReady = false;
			Debug.Log("[UnityAds] show " + zoneId + ": " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}

		// For tests only: the next Show plays an ad to its end.
		public static void TestMakeAdReady() { testAdReady = true; }
		internal static void Reset() { testAdReady = false; }
	}
}
