/*
 * Drives the home menu: it staggers its buttons in and out, routes presses to other screens or
 * platform services, and on Start uses LoadingUI.nextScene to decide whether to show itself or
 * jump straight to level selection. Input is gated by _activated, which onMenuFinish turns on once
 * the menu has played in. Each action that leaves the menu or opens a popup deactivates it first,
 * and SocialPopup hands input back by calling activate on this instance when it closes.
 */
using UnityEngine;
using System.Collections;

public class HomeUI : MenuStage {
	public GameObject title;

	public SocialPopup socialPopup;

	[Header("Boutons")]
	public MenuButton buttonStart;
	public MenuButton buttonMoreGames;
	public MenuButton buttonSettings;
	public MenuButton buttonAOTD;
	public MenuButton buttonSocial;
	public MenuButton buttonFB;
	public MenuButton buttonShare;
	public MenuButton buttonNewsLetter;
	public MenuButton buttonRemoveAds;
	
	public GameObject socialIcon;
	public AppOfTheDay aotd;
	public MenuButton buttonPromoSquadron;

	private TweenAlpha _alpha;

	private static HomeUI _instance = null;
	/// <summary>
	/// Falls back to searching the scene when read before Awake has set the instance, such as a
	/// call from InAppManager.onInApp during another object's OnEnable.
	/// </summary>
	public static HomeUI Instance { 
		get {
			if(_instance == null)
				_instance = FindObjectOfType<HomeUI>();
			return _instance; 
		}
	}
	
	public override void Awake()
	{
		_instance = this;
		base.Awake();
		_alpha = title.GetComponent<TweenAlpha>();
		title.GetComponent<UISprite>().alpha = 0;
	}

	private IEnumerator appOfDaywp8()
	{
		yield return new WaitForSeconds(.1f);
		zalrivia.Instance.AppOfDayIfAvailable();
	}

	void Start()
	{
		SoundManager.Instance.PlayMusic("music_menu");

		// When IsAmazon reports true, the more-games, app-of-the-day, social icon and promo
		// entries are hidden before anything is shown.
		if (AndroidPlugin.Core.IsAmazon()) {
			buttonMoreGames.gameObject.SetActive(false);
			aotd.gameObject.SetActive(false);
			buttonSocial.icon.gameObject.SetActive(false);
			buttonPromoSquadron.gameObject.SetActive(false);
		}

		// Returning home only settles the loading overlay, then falls through to the normal show
		// below.
		if (LoadingUI.nextScene == LoadingUI.NextScene.Home)
		{
			backFromGame();
		}
		else if (LoadingUI.nextScene == LoadingUI.NextScene.Level) {
			// Returning for level selection skips the home menu entirely and returns early, so
			// sign-in and start tracking below do not run on this path.
			setToEndOut();

			gameObject.SetActive(false);
			LoadingMenuUI.Instance.hide();
			WorldSelectUI.Instance.showForLevels();
			LevelSelectUI.Instance.showForLevels();
			return;
		}

		show();
		
		if(PrefManager.isFirstSignIn)
		{
			PrefManager.isFirstSignIn = false;
			if (!AndroidPlugin.Core.IsAmazon()) {
				PluginScript.Instance.GPGSLogin();
			}
		}

		// Start tracking and the promo happen once per run, the first time this menu starts
		// normally.
		if (GameManager.runOnce)
		{
			GameManager.runOnce = false;
			PluginScript.Instance.track("gamestart");
			PluginScript.Instance.showPromo();
		}
	}

	public override void show()
	{
		// Show fades the title over one second with no delay; hide fades it over 0.5 seconds after
		// a 0.3-second delay.
		_alpha.delay = 0;
		_alpha.duration = 1;
		title.GetComponent<TransitionWidget>().ComeIn();

		// Buttons enter in a stagger from 0.5 s, 0.05 s apart; the promo button shares 0.85 s with
		// the newsletter button.
		buttonStart.show(0.5f);
		if (!AndroidPlugin.Core.IsAmazon()) {
			buttonMoreGames.show(0.55f);
			buttonPromoSquadron.show(0.85f);
		}
		buttonSettings.show ( .6f);
		buttonAOTD.show (.65f);
		buttonSocial.show (.7f);
		buttonFB.show (.75f);
		buttonShare.show (.8f);
		buttonNewsLetter.show (.85f);

		PluginScript.Instance.hidePub(0);
		PluginScript.Instance.hidePub(1);
		refreshSocial(PluginScript.Instance.isSignedIn());
		
	}

	public override void hide()
	{
		deactivate();
		_alpha.delay = 0.3f;
		_alpha.duration = 0.5f;
		title.GetComponent<TransitionWidget>().Leave();

		buttonStart.hide();
		buttonMoreGames.hide(.05f);
		buttonSettings.hide ( .1f);
		buttonAOTD.hide (.15f);
		buttonSocial.hide (.2f);
		buttonFB.hide (.25f);
		buttonShare.hide (.3f);
		buttonNewsLetter.hide(.1f);
		buttonPromoSquadron.hide(.1f);
	}

	public override void nextStage(bool back, bool moveBG)
	{
		base.nextStage(back, moveBG);
		buttonNewsLetter.hide();
		buttonPromoSquadron.hide();
	}
	
	public override void previousStage(bool back, bool moveBG)
	{
		buttonStart.EndPositionAtStart = true;
		buttonMoreGames.EndPositionAtStart = true;
		base.previousStage(back, moveBG);

		// The newsletter and promo buttons appear 0.3 seconds after the stage's own position
		// delay.
		buttonNewsLetter.show(_position.delay + 0.3f);
		if (!AndroidPlugin.Core.IsAmazon()) {
			buttonPromoSquadron.show(_position.delay + 0.3f);
		}
	}

	public void backFromGame()
	{
		LoadingMenuUI.Instance.setToEnd();
		LoadingMenuUI.Instance.hide();
	}

	public void setToEndOut()
	{
		// Called when a finished run returns to level selection: the difficulty goes up by one and
		// selection restarts at planet 1 zone 0, while the title and buttons snap to their end
		// states with no animation.
		++GameManager.selectedHardness;
		GameManager.selectedPlanet = 1;
		GameManager.selectedZone = 0;
		_transition.SetToEnd();
		title.GetComponent<UISprite>().alpha = 1;
		title.GetComponent<TransitionWidget>().SetToEnd();
		buttonStart.forceToEnd();
		buttonMoreGames.forceToEnd();
		buttonSettings.forceToEnd();
		buttonAOTD.forceToEnd();
		buttonSocial.forceToEnd();
		buttonFB.forceToEnd();
		buttonShare.forceToEnd();
		PluginScript.Instance.hidePub(0);
		PluginScript.Instance.hidePub(1);
		refreshSocial(PluginScript.Instance.isSignedIn());
	}
	
	protected override void setActivated(bool active)
	{
		base.setActivated(active);
		
		buttonStart.setActive(active);
		buttonMoreGames.setActive(active);
		buttonSettings.setActive(active);
		buttonFB.setActive(active);
		if (!AndroidPlugin.Core.IsAmazon()) {
			buttonSocial.setActive(active);
		}
		buttonShare.setActive(active);

		// The app-of-the-day entry has a 2D collider, so it is toggled here directly.
		aotd.GetComponent<BoxCollider2D>().enabled = active;
	}
	
	public override void clickHandler(MenuButton button)
	{
		if(!_activated)
			return;
		
		switch (button.type)
		{
			case MenuButton.ButtonType.HOME_START:
				PluginScript.Instance.track ("home/start");
				deactivate();
				SoundManager.Instance.PlaySound("sfx_menu_click");
				
				// True when planet 1 zone 0 has no positive score on any of the four hardness
				// levels 0 to 3.
				bool noScores = (PrefManager.getZoneScore(1, 0, 0) <= 0 && PrefManager.getZoneScore(1, 0, 1) <= 0 && 
				                 PrefManager.getZoneScore(1, 0, 2) <= 0 && PrefManager.getZoneScore(1, 0, 3) <= 0);
				
				// A first game with no such score skips world selection and loads planet 1, zone
				// 0, hardness 0 directly, clearing isFirstGame so this happens once.
				if(PrefManager.isFirstGame && noScores) {
					GameManager.selectedPlanet = 1;
					GameManager.selectedZone = 0;
					GameManager.selectedHardness = 0;
					LoadingMenuUI.Instance.show(LoadingUI.NextScene.Game);
					SoundManager.Instance.StopSoundFadeOut("music_menu", 0.5f);
					
					PrefManager.isFirstGame = false;
					break;
				}
				
				nextStage(false, true);
				WorldSelectUI.Instance.previousStage(true, false);
				break;
			case MenuButton.ButtonType.HOME_MOREGAMES:
				PluginScript.Instance.track ("home/moregames");
				
				AchievementManager.submitAchievement("com.renrivan.game.Squadron.MoreGames");
				// Goes through playand, so the click sound starts and input stays off for half a
				// second before the external page opens.
				StartCoroutine(playand("sfx_menu_click", () => {
					PluginScript.Instance.showMoreGames();
				}));
				break;
			case MenuButton.ButtonType.HOME_SETTINGS:
				PluginScript.Instance.track ("home/settings");
				hide();
				SoundManager.Instance.PlaySound("sfx_menu_click");
				SettingsUI.Instance.show();
				break;
			case MenuButton.ButtonType.HOME_SOCIAL:
				PluginScript.Instance.track ("home/social");
				deactivate();
				SoundManager.Instance.PlaySound("sfx_menu_click");
				socialPopup.show();
				break;
			case MenuButton.ButtonType.HOME_FACEBOOK:
				PluginScript.Instance.track ("home/facebook");
				
				AchievementManager.submitAchievement("com.renrivan.game.Squadron.Social");
				StartCoroutine(playand("sfx_menu_click", () => {
					PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID");
				}));
				break;
			case MenuButton.ButtonType.HOME_SHARE:
				// The app name is read once and put into the message, subject and title in place
				// of %1s; the message also has %2s replaced by a link.
				string appName = TextManager.translate["app_name"];
				PluginScript.Instance.track ("home/share");
				
				AchievementManager.submitAchievement("com.renrivan.game.Squadron.Share");
				StartCoroutine(playand("sfx_menu_click", () => {
					PluginScript.Instance.share(TextManager.translate["res_share"]
						.Replace("%1s", appName).Replace("%2s", "http://goo.gl/fjjdCY"),
						TextManager.translate["share_subject"].Replace("%1s", appName),
						TextManager.translate["share_title"].Replace("%1s", appName),
						PluginScript.Instance.minipage);
				}));
				break;
			case MenuButton.ButtonType.HOME_NEWSLETTER:
				
				AchievementManager.submitAchievement("com.renrivan.game.Squadron.Newsletter");
				PluginScript.Instance.track ("home/newsletter");
				StartCoroutine(playand("sfx_menu_click", () => {
					Application.OpenURL("http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=Squadron");
				}));
				break;
			case MenuButton.ButtonType.REMOVE_ADS:
				PluginScript.Instance.track ("home/removeads");
				SoundManager.Instance.PlaySound("sfx_menu_click");
				InAppManager.Instance.buyInApp();
				break;
			case MenuButton.ButtonType.HOME_PROMO_SQUADRON:
				PluginScript.Instance.track ("promo/squadron1945");
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.Squadron1945&referrer=utm_source%3DSquadron-Home%26utm_medium%3DSquadron-Home%26utm_campaign%3DSquadron-Home");
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Plays the sound, disables input, waits 0.5 seconds of game time, runs the action and then
	/// re-enables input, even if the action opened another screen.
	/// </summary>
	private IEnumerator playand(string sound, System.Action act)
	{
		SoundManager.Instance.PlaySound(sound);
		deactivate();
		yield return new WaitForSeconds(0.5f);
		act();
		activate();
	}
	
	public override void back()
	{
		base.back();
		
		PluginScript.Instance.track ("home/back");
		// Escape from home slides this menu out and brings in the quit screen.
		nextStage(true, true);
		QuitUI.Instance.previousStage(false, false);
	}
	
	public override void onFinish()
	{
		base.onFinish();
	}

	public void onMenuFinish(TransitionWidget transition)
	{
		if (transition.IsPlayed) {
			activate ();

			// The launch rate prompt is checked only the first time the menu finishes entering.
			if (GameManager.ask4RateOnce)
			{
				if (PrefManager.showAsk4RateAtLaunch())
				{
					deactivate();
					Ask4RatePopup.Instance.show();

					if(TranslatedLabel.isDirtyLang())
						Ask4RatePopup.Instance.setActivated(true);
				}
				GameManager.ask4RateOnce = false;
			}
		}
	}
	
	public void refreshSocial()
	{
		refreshSocial(PluginScript.Instance.isSignedIn());
	}

	public void refreshSocial(bool active)
	{
		buttonSocial.icon.spriteName = active ? "Icon_Gamecenter" : "Icon_Gamecenter_off";
	}
	
	public void refreshAdsButton()
	{
		// Leaves the remove-ads button as it is while settings, world selection or quit is active;
		// otherwise it follows InAppManager.adsRemoved.
		if(SettingsUI.Instance.gameObject.activeSelf ||
		   WorldSelectUI.Instance.gameObject.activeSelf ||
		   QuitUI.Instance.gameObject.activeSelf)
			return;
		
		if(InAppManager.adsRemoved)
			buttonRemoveAds.hide();
		else
			buttonRemoveAds.show();
	}
}
