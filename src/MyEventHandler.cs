/*
 * Overrides plugin EventHandler callbacks. App-of-the-day readiness is forwarded to the
 * AppOfTheDay component of a GameObject found by name, and is skipped if no such object exists.
 * Every sign-in outcome refreshes the Home UI social button and popup, but only while the Home
 * level is loaded; success also calls AppState.load(0). onStateLoaded passes any received bytes to
 * Cloud.I.DataCloud, whatever statusCode or stateKey it gets.
 */
using UnityEngine;
using AndroidPlugin;

public class MyEventHandler : EventHandler
{
	public override void Zalrivia_AppOfTheDayReady(string key) { 
		
		GameObject buttonAppOfTheDay = GameObject.Find("NGUIButtonAppOfTheDayAndroid");
		
		if(buttonAppOfTheDay != null)
		    buttonAppOfTheDay.GetComponent<AppOfTheDay>().AppOfTheDayReady(key);
	}

	
	public override void GameServices_onSignInSucceeded()
	{
		AndroidPlugin.GameServices.AppState.load(0);

        if (Application.loadedLevelName == "Home")
        {
		    HomeUI.Instance.refreshSocial();

            HomeUI.Instance.socialPopup.refresh();
        }
	}

	public override void GameServices_onSignInCanceled()
	{
        if (Application.loadedLevelName == "Home")
        {
		    HomeUI.Instance.refreshSocial();

            HomeUI.Instance.socialPopup.refresh();
        }
    }

	public override void GameServices_onSignInFailed()
	{
        if (Application.loadedLevelName == "Home")
        {
		    HomeUI.Instance.refreshSocial();

            HomeUI.Instance.socialPopup.refresh();
        }
    }

	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
	}

	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		Debug.Log("Squadron : Cloud Loaded");
			
		Cloud.I.DataCloud(data);
	}
}
