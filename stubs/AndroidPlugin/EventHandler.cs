// Stand-in for the Android plugin's EventHandler: the callbacks the native side answers through; the game's handlers override them.
using System.Collections.Generic;

namespace AndroidPlugin
{
	public class EventHandler
	{
		public virtual void Adskit_onVideoLoaded(int index) { }
		public virtual void Adskit_onVideoClosed(int index) { }
		public virtual void Adskit_onVideoReward(int index) { }
		public virtual void Adskit_onVideoAdFailedToLoad(int index) { }
		public virtual void Adskit_onVideoAdLeftApplication(int index) { }
		public virtual void Adskit_onVideoAdOpened(int index) { }
		public virtual void Adskit_onVideoStarted(int index) { }
		public virtual void Zalrivia_AppOfTheDayReady(string key) { }
		public virtual void GameServices_onSignInSucceeded() { }
		public virtual void GameServices_onSignInFailed() { }
		public virtual void GameServices_onSignInCanceled() { }
		public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) { }
		public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
		public virtual void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<GameServices.Leaderboards.Score> scores) { }
		public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) { }
		public virtual void Inapp_onItemPurchaseOK(string itemId) { }
		public virtual void Inapp_onItemPurchaseNOK(string itemId) { }
		public virtual void Inapp_onItemPurchaseRefunded(string itemId) { }
		public virtual void GameServices_onQuestCompleted(GameServices.Quests.Quest quest) { }
		public virtual void GameServices_onQuestEventResult(int statusCode, List<GameServices.Events.Event> data) { }
		public virtual void GameServices_onQuestsLoaded(int statusCode, List<GameServices.Quests.Quest> data) { }
		public virtual void GameServices_onQuestsClicked(GameServices.Quests.Quest quest) { }
	}
}

namespace AndroidPlugin.Events
{
	// Holds the handler given to Core.Initialize; the stand-ins answer through it (none before Initialize).
	internal static class Callbacks
	{
		internal static EventHandler handler;
		internal static void Log(string what) { UnityEngine.Debug.Log("[AndroidPlugin] " + what); }
	}
}
