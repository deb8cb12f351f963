/// <summary>
/// Tracking of answers shared by the games, sent through PluginScript.track.
/// </summary>
public static class CommonAnalytics {

	// never: the "don't ask again" choice was set
	public static void Ask4RateYes(bool never){
		PluginScript.Instance.track("ask4rate/yes" + (never ? "/never" : ""));
	}

	public static void Ask4RateNo(bool never){
		PluginScript.Instance.track("ask4rate/no" + (never ? "/never" : ""));
	}
}
