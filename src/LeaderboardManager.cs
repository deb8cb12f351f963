using UnityEngine;

/// <summary>
/// The game has one leaderboard: the first of PluginScript's leaderboard list.
/// </summary>
public class LeaderboardManager
{
	public static void submitScore()
	{
		if (PluginScript.Instance.listLeaderboards.Count == 0)
			return;
		PluginScript.Instance.submitScore(PluginScript.Instance.listLeaderboards[0].idIOS, Score.Instance.score);
	}
}
