/*
 * Mirrors the remove-ads purchase state into the static adsRemoved flag: OnEnable subscribes to
 * changes and applies the current paid value at once, and each change refreshes the home menu's
 * remove-ads button.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour
{
	public static bool adsRemoved = false;
	public InAppRef removeAds;

	private static InAppManager _instance;
	public static InAppManager Instance
	{
		get { return _instance; }
	}
	private void Awake()
	{
		_instance = this;
	}
	
	private void OnEnable()
	{
		removeAds.prop.onchange += onInApp;
		onInApp(removeAds.paid);
	}
	
	public void buyInApp()
	{
		removeAds.showBuyFeature();
	}

	public void restoreInApp()
	{
		PluginScript.Instance.restorePurchases();
	}
	
	public void onInApp(bool paid)
	{
		Debug.Log("IN APP CHANGED : " + paid);
		adsRemoved = paid;
		HomeUI.Instance.refreshAdsButton();
	}
}
