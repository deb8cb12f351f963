/*
 * Settings screen driven by a chain of transition callbacks. show plays the backdrop bg in, then
 * onBgFinish hides the scrolling background and brings in the menus, and onMenuFinish activates
 * input. back reverses this: hideMenus plays the menus out, onMenuFinish calls hide, hide reshows
 * the background and HomeUI and plays bg out, and onBgFinish finally deactivates the object.
 * clickHandler toggles the saved sound, vibration and control preferences, opens the privacy
 * policy, or restores purchases.
 */
using UnityEngine;

public class SettingsUI : MenuStage
{
	public TransitionWidget bg;
	public TranslatedLabel title;
	public TranslatedLabel soundLabel;
	public TransitionWidget sound;
	public TransitionWidget vibration;
	public TransitionWidget control;
	public ToggleButton buttonSound;
	public ToggleButton buttonVibration;
	public MenuButton buttonControl;
	public MenuButton buttonPolicy;
	public MenuButton buttonRestore;
	public MenuButton buttonBack;
	public RemoveAdsPopup restorePopup;
	
	private static SettingsUI _instance = null;
	public static SettingsUI Instance
	{
		get {
			if (_instance == null){
				// Falls back to searching the scene when Awake has not yet assigned the instance.
				_instance = GameObject.FindObjectOfType<SettingsUI>();
			}
			return _instance;
		}
	}
	
	public override void Awake()
	{
		_instance = this;
		
		// Every transition is rewound before the object is deactivated, so the first show starts
		// from the hidden state; ResetToBeginning handles widgets whose own Awake has not run yet.
		bg.ResetToBeginning();
		title.setLabel("- " + TextManager.translate["res_settings"] + " -");
		title.GetComponent<TransitionWidget>().ResetToBeginning();
		sound.ResetToBeginning();
		vibration.ResetToBeginning();
		control.ResetToBeginning();
		
		gameObject.SetActive(false);
        
	}
	
	public override void show()
	{
		gameObject.SetActive(true);
		bg.ComeIn();
	}
	
	public override void hide()
	{
		deactivate();
		
		// on montre le fond le temps de faire la transition
		background.gameObject.SetActive(true);
		// HomeUI is shown while bg plays out, so the home menu is already in place when this
		// screen disappears.
		HomeUI.Instance.show();
		bg.Leave();
	}
	
	public void showMenus()
	{
		title.GetComponent<TransitionWidget>().ComeIn();
		sound.ComeIn();
		vibration.ComeIn();
		control.ComeIn();
		
		buttonPolicy.show();
		buttonBack.show();
		
		// The toggles are synced with the saved preferences each time the menus come in, and the
		// control label is refreshed.
		buttonSound.setActif(PrefManager.soundEnabled);
		buttonVibration.setActif(PrefManager.vibrationEnabled);
		updateControlLabel();
		
	}
	
	public void hideMenus()
	{
		title.GetComponent<TransitionWidget>().Leave();
		sound.Leave();
		vibration.Leave();
		control.Leave();
		
		buttonPolicy.hide();
		buttonPolicy.hide();
		buttonBack.hide();
	}
	
	protected override void setActivated(bool active)
	{
		base.setActivated(active);
		// Activation switches the colliders of the listed buttons, so the screen takes clicks only
		// after onMenuFinish.
		buttonSound.setActive(active);
		buttonVibration.setActive(active);
		buttonControl.setActive(active);
		buttonPolicy.setActive(active);
		buttonBack.setActive(active);
	}
	
	public override void clickHandler(MenuButton button)
	{
        if (!_activated) return;
		switch (button.type)
		{				
		case MenuButton.ButtonType.SETTINGS_POLICY :
			PluginScript.Instance.track("settings/privacypolicy");
			SoundManager.Instance.PlaySound("sfx_menu_click");
			Application.OpenURL("http://www.studio.example/privacypolicy/");
			break;
		case MenuButton.ButtonType.SETTINGS_SOUND :
			buttonSound.toggleActif();
			if (!buttonSound.actif)
			{
                // Played before noSound is set, so turning sound off is still heard.
                SoundManager.Instance.PlaySound("sfx_menu_back");
            }
            SoundManager.Instance.noMusic = !buttonSound.actif; // musique/sons actifs si le bouton est actif
            SoundManager.Instance.noSound = !buttonSound.actif;
			PrefManager.soundEnabled = buttonSound.actif;
			PrefManager.musicEnabled = buttonSound.actif;
			if (buttonSound.actif) SoundManager.Instance.PlaySound("sfx_menu_click");
			if (buttonSound.actif)
			{
				PluginScript.Instance.track("settings/soundon");
                // Menu music restarts when sound comes back, and fades out over 0.25 s when sound
                // is turned off.
                SoundManager.Instance.PlayMusic("music_menu");
            }
            else
			{
				PluginScript.Instance.track("settings/soundoff");
				SoundManager.Instance.StopSoundFadeOut("music_menu", .25f);
            }
			break;
		case MenuButton.ButtonType.SETTINGS_VIBRATION :
			buttonVibration.toggleActif();
			SoundManager.Instance.PlaySound("sfx_menu_click");
			PrefManager.vibrationEnabled = buttonVibration.actif;
			if (buttonVibration.actif)
				PluginScript.Instance.track("settings/vibrationon");
			else
				PluginScript.Instance.track("settings/vibrationoff");
			break;
		case MenuButton.ButtonType.SETTINGS_CONTROLS :

			// Flipped in place: true is tracked as normal and labelled res_fixed, false is tracked
			// as enhanced and labelled res_dynamic.
			PrefManager.fixedControl = !PrefManager.fixedControl;
			if (PrefManager.fixedControl)
				PluginScript.Instance.track("settings/controls/normal");
			else
				PluginScript.Instance.track("settings/controls/enhanced");
			updateControlLabel();
			SoundManager.Instance.PlaySound("sfx_menu_click");
			break;
		case MenuButton.ButtonType.COMMON_BACK :
			SoundManager.Instance.PlaySound("sfx_menu_back");
			back ();
			break;
		case MenuButton.ButtonType.RESTORE_ADS :
			PluginScript.Instance.track("settings/restorepurchase");
			InAppManager.Instance.restoreInApp();
				
			break;
		}
	
	}

	public void onBgFinish()
	{
		// If bg finished coming in, the scrolling background is hidden behind it and the menus
		// enter; if bg finished leaving, the screen is done and deactivates.
		if (bg.IsPlayed)
		{
			background.gameObject.SetActive(false);
			showMenus();
		}
		else{
			gameObject.SetActive(false);
		}
	}
	
	public void onMenuFinish(TransitionWidget transition)
	{
		// Receives the transition that finished. After an entry, the screen takes input and calls
		// showPub(0) unless adsRemoved is set; after an exit, it calls hidePub(0) and starts hide.
		if (transition.IsPlayed){
			activate ();
			if (!InAppManager.adsRemoved){
				PluginScript.Instance.showPub(0);
			}
		}
		else
		{
			PluginScript.Instance.hidePub(0);
			hide();	
		}
	}
	
	public override void back()
	{
		// Deactivates before the menus leave so nothing can be clicked during the exit.
		base.back ();
		PluginScript.Instance.track("settings/back");
		hideMenus();
	}
	
	public void updateControlLabel()
	{
		// The label key follows the current fixedControl value.
		buttonControl.label.GetComponent<TranslatedLabel>().setLabelRes(PrefManager.fixedControl ? "res_fixed": "res_dynamic");
	}
}
