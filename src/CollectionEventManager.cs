/*
 * Receives callbacks from the Android plugin and routes each one. Ad video results go to a
 * one-shot static handler and trigger a reload, saved-game state goes to Cloud.I, and purchases go
 * to PluginScript.Instance.transaction. Sign-in, achievement and quest notices are republished as
 * static events, each starting with an empty handler so it can be raised without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AndroidPlugin;

public class CollectionEventManager : AndroidPlugin.EventHandler {

	public override void Adskit_onVideoLoaded(int index)
	{
		PluginScript.Instance.Adskit_onVideoLoaded(index);
		Debug.Log("Adskit_onVideoLoaded ("+index+")");
	}

	/// <summary>
	/// Closing without a reward reports Skipped. The handler is then reset to empty, and ad slot
	/// index is reloaded for the next show.
	/// </summary>
	public override void Adskit_onVideoClosed(int index)
	{
		Debug.Log("Adskit_onVideoClosed ("+index+")");
		onvideoend(UnityEngine.Advertisements.ShowResult.Skipped);
		onvideoend = (e)=>{};
		PluginScript.Instance.Adskit_reload(index);
	}
	
	/// <summary>
	/// A reward reports Finished, then resets the handler and reloads the slot the same way a close
	/// does.
	/// </summary>
	public override void Adskit_onVideoReward(int index)
	{
		Debug.Log("Adskit_onVideoReward ("+index+")");
		onvideoend(UnityEngine.Advertisements.ShowResult.Finished);
		onvideoend = (e)=>{};
		PluginScript.Instance.Adskit_reload(index);
	}
	
	public override void Adskit_onVideoAdFailedToLoad(int index)
	{
		Debug.Log("Adskit_onVideoAdFailedToLoad ("+index+")");
	}
	
	public override void Adskit_onVideoAdLeftApplication(int index)
	{
		Debug.Log("Adskit_onVideoAdLeftApplication ("+index+")");
	}
	
	public override void Adskit_onVideoAdOpened(int index)
	{
		Debug.Log("Adskit_onVideoAdOpened ("+index+")");
	}
	
	public override void Adskit_onVideoStarted(int index)
	{
	}
	
	/// <summary>
	/// Because both close and reward replace the handler after invoking it, subscribers get one
	/// result per video. A reward followed by a close delivers only Finished.
	/// </summary>
	public static event Action<UnityEngine.Advertisements.ShowResult> onvideoend = (r)=>{};

	public override void Zalrivia_AppOfTheDayReady(string key)
	{
		Debug.Log("Appofday dispo : "+key);
		AppOfTheDayU5.Instance.AppOfTheDayReady(key);
	}
	
	public static event Action eventGameServices_onSignInFailed = ()=>{};
	public override void GameServices_onSignInFailed()
	{
		eventGameServices_onSignInFailed();
	}
	
	public static event Action eventGameServices_onSignInSucceeded = ()=>{};
	public override void GameServices_onSignInSucceeded()
	{
		eventGameServices_onSignInSucceeded();
	}
	
	public static event Action eventGameServices_onSignInCanceled = ()=>{};
	public override void GameServices_onSignInCanceled()
	{
		eventGameServices_onSignInCanceled();
	}
	
	/// <summary>
	/// Saved-game callbacks are relayed to the Cloud singleton, so a Cloud must exist in the scene
	/// when they arrive.
	/// </summary>
	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {
		Cloud.I.GameServices_onStateConflict(stateKey, resolvedVersion, localData, serverData);
	}
	
	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		Cloud.I.GameServices_onStateLoaded(statusCode,stateKey,data);
	}

	/// <summary>
	/// Scores are only logged; nothing is stored or forwarded.
	/// </summary>
	public override void GameServices_onLeaderboardsScoresLoaded (int statusCode, List<AndroidPlugin.GameServices.Leaderboards.Score> scores)
	{
		Debug.Log("GameServices_onLeaderboardsScoresLoaded (" + statusCode + ", ...)");
		foreach(AndroidPlugin.GameServices.Leaderboards.Score score in scores)
		{
			Debug.Log("classement : "+score.displayRank+" "+score.displayScore+" "+score.mine+" "+score.scoreHolderDisplayName);
		}
	}

	/// <summary>
	/// Current step counts, keyed by iOS achievement id; entries persist and are overwritten on
	/// each load.
	/// </summary>
	public static Dictionary<string,int> achievments_step = new Dictionary<string, int>();

	public static event Action onAchievmentsSync = ()=>{};
	public override void GameServices_onAchievementsLoaded(int statusCode,
	                                                       List<AndroidPlugin.GameServices.Achievements.Achievement> data) {
		Debug.Log("GameServices_onAchievementsLoaded (" + statusCode + ", ...)");
		foreach(AndroidPlugin.GameServices.Achievements.Achievement i in data)
		{
			// Each Android achievement id is mapped to its iOS id through PluginScript's list;
			// unmatched ids are skipped.
			PluginProps.Achievement ach  = PluginScript.Instance.listAchievements.Find(x=>x.idAndroid.Equals(i.id));
			if (ach == null)
				continue;
			string key = ach.idIOS;
			if(achievments_step.ContainsKey(key))
				achievments_step[key] = i.currentSteps;
			else
				achievments_step.Add(key,i.currentSteps);
		}
		// Raised after every load, even when no achievement matched.
		onAchievmentsSync();
	}

	// IAB v3 =================
	public override void Inapp_onItemPurchaseOK(string itemId) {
		Debug.Log ("Inapp_onItemPurchaseOK (" + itemId + ")");
		// Each purchase outcome is passed on as a success flag, an InAppType and the item id.
		PluginScript.Instance.transaction(true,PluginProps.InAppType.InAppBuyed,itemId);
	}
	public override void Inapp_onItemPurchaseNOK(string itemId) {
		PluginScript.Instance.transaction(false,PluginProps.InAppType.InAppFailed,itemId);
		Debug.Log ("Inapp_onItemPurchaseNOK (" + itemId + ")");
	}
	public override void Inapp_onItemPurchaseRefunded(string itemId) {
		PluginScript.Instance.transaction(false,PluginProps.InAppType.InAppRefound,itemId);
		Debug.Log ("Inapp_onItemPurchaseRefunded (" + itemId + ")");
	}

	public static event Action<AndroidPlugin.GameServices.Quests.Quest> eventGameServices_onQuestCompleted = (AndroidPlugin.GameServices.Quests.Quest e)=>{};
	public override void GameServices_onQuestCompleted(AndroidPlugin.GameServices.Quests.Quest quest)
	{
		eventGameServices_onQuestCompleted(quest);
	}
	public static event Action<int,List<AndroidPlugin.GameServices.Events.Event>> eventGameServices_onQuestEventResult = (int i,List<AndroidPlugin.GameServices.Events.Event> e)=>{};
	
	public override void GameServices_onQuestEventResult(int statusCode, List<AndroidPlugin.GameServices.Events.Event> data)
	{
		eventGameServices_onQuestEventResult (statusCode, data);
	}
	
	public static event Action<List<AndroidPlugin.GameServices.Quests.Quest>> eventGameServices_onQuestsLoaded = (List<AndroidPlugin.GameServices.Quests.Quest> li)=>{};
	/// <summary>
	/// Only the quest list is forwarded; statusCode is not passed on.
	/// </summary>
	public override void GameServices_onQuestsLoaded(int statusCode, List<AndroidPlugin.GameServices.Quests.Quest> data)
	{
		eventGameServices_onQuestsLoaded(data);
	}
	
	public static event Action<AndroidPlugin.GameServices.Quests.Quest> eventGameServices_onQuestsClicked = (AndroidPlugin.GameServices.Quests.Quest e)=>{};
	public override void GameServices_onQuestsClicked(AndroidPlugin.GameServices.Quests.Quest quest) {
		eventGameServices_onQuestsClicked(quest);
	}
}
