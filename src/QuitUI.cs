/*
 * Quit confirmation screen built on MenuStage. Awake sets the title and jumps the slide transition
 * to its end before deactivating the object, and previousStage brings the screen back in behind a
 * fader. No returns to the home screen, Yes fades the fader and hides the buttons, and
 * onQuitFinish ends the application.
 */
using UnityEngine;

public class QuitUI : MenuStage
{
	public TransitionWidget fader;
	public TranslatedLabel title;
	
	[Header("Boutons")]
	public MenuButton buttonYes;
	public MenuButton buttonNo;
	public MenuButton buttonMoreGames;
	
	private static QuitUI _instance = null;
	public static QuitUI Instance
	{
		get {
			return _instance;
		}
	}
	public override void Awake()
	{
		_instance = this;
		
		base.Awake();
		
		title.setLabel("- " + TextManager.translate["res_quit"] + " -");
		// The tweens start at their end, the slid-out position, so previousStage can play them
		// back in.
		_transition.SetToEnd();
		
		gameObject.SetActive(false);
	}
	
	void Start()
	{
		show();
		
		SoundManager.Instance.PlayMusic("music_menu");

        if (AndroidPlugin.Core.IsAmazon()){
			// Hides the more-games button when the store check is true; clickHandler also returns
			// early for that button.
			buttonMoreGames.gameObject.SetActive(false);	
		}
	}
	
	public override void hide()
	{
		// The fader's colour tween starts from black before Leave, so playing it in reverse moves
		// it toward black.
		fader.GetComponent<TweenColor>().from = Color.black;
		fader.Leave();
		title.GetComponent<TweenAlpha>().enabled = true;
		
		buttonNo.hide(.1f);
		buttonYes.hide(.05f);
		buttonMoreGames.hide();

        PluginScript.Instance.hidePub(1);
	}
	
	public override void nextStage(bool back, bool moveBG)
	{
		base.nextStage(back, moveBG);
		PluginScript.Instance.hidePub(1);
	}
	public override void previousStage(bool back, bool moveBG)
	{
		base.previousStage(back, moveBG);
		// The fader is rewound and played in as the screen returns.
		fader.ResetToBeginning();
		fader.gameObject.SetActive(true);
		fader.ComeIn();
	}
	
	protected override void setActivated(bool active)
	{
		base.setActivated(active);
		buttonYes.setActive(active);
		buttonNo.setActive(active);
		buttonMoreGames.setActive(active);	
	}
	
	public override void clickHandler(MenuButton button)
	{
		if (!_activated)
			return;

		switch (button.type)
		{
		case MenuButton.ButtonType.QUIT_NO :
            // Each branch deactivates first so a second press is ignored during the exit.
            deactivate();
			PluginScript.Instance.track("quit/no");
			SoundManager.Instance.PlaySound("sfx_menu_click");
            back();
            break;
		case MenuButton.ButtonType.QUIT_YES :
            deactivate();
			PluginScript.Instance.track("quit/yes");
			SoundManager.Instance.PlaySound("sfx_menu_click");
			SoundManager.Instance.StopSoundFadeOut("music_menu", .5f);
			
			hide ();
			break;
		case MenuButton.ButtonType.QUIT_MOREGAMES :
            if (AndroidPlugin.Core.IsAmazon()) return;
			PluginScript.Instance.track("quit/othergames");
			SoundManager.Instance.PlaySound("sfx_menu_click");
			AchievementManager.submitAchievement("com.renrivan.game.Squadron.MoreGames");
			PluginScript.Instance.showOtherGames();
			break;
		}
	}
	
	public override void back()
	{
		base.back ();
		nextStage(false, true);
		// The quit stage slides out to -900 while HomeUI slides back in; only this call scrolls
		// the background, through its moveBG true.
		HomeUI.Instance.previousStage(true, false);
		PluginScript.Instance.track("quit/back");
		fader.Leave();
	}

	public override void onFinish()
	{
		base.onFinish();
		// IsPlayed after the ComeIn in nextStage means the stage has slid out, so the fader is
		// hidden; otherwise the stage has slid back in and showPub(1) runs unless adsRemoved is
		// set.
		if (_transition.IsPlayed){
			fader.gameObject.SetActive(false);
		}
		else if (!InAppManager.adsRemoved){
			PluginScript.Instance.showPub(1);
		}
	}
	
	public void onQuitFinish()
	{
		Application.Quit();
	}
}
