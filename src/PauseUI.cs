/*
 * Pause overlay. show activates it and staggers the background, buttons and info label into view,
 * hide plays them out in reverse order, and onFinish completes either step. Button presses arrive
 * at clickHandler, which ignores them until onFinish has activated the buttons after showing.
 * Sound settings, tracking, scene loading and resuming or restarting the game are handed to the
 * managers and Director.
 */
using UnityEngine;

/**
 * Menu pause
 */
public class PauseUI : MonoBehaviour
{	
	// réferences sur les éléments de la page
	public GameObject background;
	public ToggleButton buttonMusic;
	public ToggleButton buttonSound;
	public MenuButton buttonResume;
	public MenuButton buttonHome;
	public MenuButton buttonRestart;
	public MenuButton buttonOtherGames;
	
	[Header("Zone d'info en bas de page")]
	public TranslatedLabel zoneLabel;
	public TransitionWidget labelTrans;
	
	/// <summary>
	/// Set in Awake to the last instance loaded; null before any Awake has run.
	/// </summary>
	private static PauseUI _instance = null;
	public static PauseUI Instance
	{
		get {
			return _instance;
		}
	}
	
	private bool _showing = false;
	/// <summary>
	/// Set by the restart button so that the end of the hide transition does not resume a game that
	/// Director is restarting.
	/// </summary>
	private bool _restart = false;
	private bool _activated = false; // si des boutons peuvent etre cliqués
	
	// Awake is called when the script instance is being loaded
	void Awake()
	{
		_instance = this;
		// Starts hidden; show reactivates it.
		gameObject.SetActive(false);
	}
	
	void Start()
	{
		if (AndroidPlugin.Core.IsAmazon()){
			// When the store check is true, the other-games button is made fully transparent,
			// while setActive still drives its collider.
			buttonOtherGames.GetComponent<UISprite>().alpha = 0;	
		}
	}

    // This function is called when the object becomes enabled and active
	void OnEnable()
	{
		// affiche la zone et la difficulté actuelle
		string zone = TextManager.translate["res_zone"].Replace("{0}", GameManager.selectedPlanet.ToString())
		                .Replace("{1}", (GameManager.selectedZone+1).ToString());
		// The zone text fills {0} with the planet and {1} with the zero-based zone plus one, so
		// zone 0 is shown as 1; the difficulty key is looked up by hardness index.
		string difficulty = TextManager.translate[GoodJobUI.HARDNESS[GameManager.selectedHardness]];
		zoneLabel.setLabel(zone + " : " + difficulty);
		
		// Rewinds the label so each opening replays its entry.
		labelTrans.ResetToBeginning();
	}
	
	void Update()
	{
		// Escape only counts after onFinish has activated the menu, and not while zalriviaIsOpen
		// is set.
		if (Input.GetKeyDown(KeyCode.Escape) && _activated){
			if (PluginScript.Instance.zalriviaIsOpen) return;
			PluginScript.Instance.track("pause/back");
			SoundManager.Instance.PlaySound("sfx_menu_back");
			back();
		}
	}
	
	public void setActive(bool active)
	{
		_activated = active;
		buttonSound.setActive(active);
		buttonResume.setActive(active);
		buttonHome.setActive(active);
		buttonRestart.setActive(active);
		buttonOtherGames.setActive(active);
	}
	
	public void show()
	{
		gameObject.SetActive(true);
		_showing = true;
		// The background fades with no delay on entry but a 0.2 s delay on exit, so it lingers
		// while the buttons leave.
		background.GetComponent<TweenAlpha>().delay = 0;
		background.GetComponent<TransitionWidget>().ComeIn();
		buttonSound.show();
		buttonResume.show();
		// Delays step by 0.05 s down the list, and hide uses the reverse order so the last button
		// in is the first out.
		buttonHome.show(.05f);
		buttonRestart.show(.1f);
		buttonOtherGames.show(.15f);
		labelTrans.ComeIn();
		
		// Syncs the toggle with the saved preference each time the menu opens.
		buttonSound.setActif(PrefManager.soundEnabled);
	}
	
	public void hide()
	{
		// Buttons go inactive at once so no click lands during the exit.
		PluginScript.Instance.hidePub(1);
		
		setActive(false);
		_showing = false;
		background.GetComponent<TweenAlpha>().delay = .2f;
		background.GetComponent<TransitionWidget>().Leave();
		buttonSound.hide();
		buttonResume.hide(.15f);
		buttonHome.hide(.1f);
		buttonRestart.hide(.05f);
		buttonOtherGames.hide(0);
		labelTrans.Leave();
	}
	
	
	public void clickHandler(MenuButton button)
	{
		if (!_activated)
			return;
		// Cleared on every accepted click, so only a restart press leaves it set.
		_restart = false;
		switch (button.type)
		{
		case MenuButton.ButtonType.PAUSE_SOUND :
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
			MusicSource.Instance.SoundEnabled = buttonSound.actif;
			
			if (buttonSound.actif)
			{
				// After unmuting, the click confirms that sound is back and the ambience restarts.
				SoundManager.Instance.PlaySound("sfx_menu_click");
				SoundMaestro.Instance.PlaySoundAmbiance();
			}
			else
			{
				SoundMaestro.Instance.StopSoundAmbience();
			}
			
            PluginScript.Instance.track(buttonSound.actif ? "pause/soundon" : "pause/soundoff");
            break;
            
		case MenuButton.ButtonType.PAUSE_RESUME :
			PluginScript.Instance.track("pause/resume");
			SoundManager.Instance.PlaySound("sfx_menu_click");
			hide();
			break;
		case MenuButton.ButtonType.PAUSE_HOME :
			PluginScript.Instance.track("pause/home");
			SoundManager.Instance.PlaySound("sfx_menu_click");

            PluginScript.Instance.hidePub(1);
			// The destination is stored in LoadingUI.nextScene before the Loading scene is opened.
			LoadingUI.nextScene = LoadingUI.NextScene.Home;
			Application.LoadLevel("Loading");
			break;
		case MenuButton.ButtonType.PAUSE_RESTART :
			PluginScript.Instance.track("pause/restart");
			// Must be set before hide, whose finish would otherwise call ResumeGame.
			_restart = true;
			hide ();
			
			Director.Instance.isGameEnded = true;
			Director.Instance.RestartGame();
			break;
		case MenuButton.ButtonType.PAUSE_OTHERGAMES :
			AchievementManager.submitAchievement("com.renrivan.game.Squadron.MoreGames");
			PluginScript.Instance.track("pause/othergames");
            PluginScript.Instance.showOtherGames();
			break;
		}
	}
	
	private void back()
	{
		hide();
	}
	
	public void onFinish()
	{
		// When not showing, the exit has ended, so the object is deactivated and play resumes
		// unless a restart is underway. When showing, the entry has ended, so the buttons accept
		// clicks.
		if (!_showing){
			gameObject.SetActive (false);
			if (!_restart){
				Director.Instance.ResumeGame();
			}
			_restart = false;
		}
		else{
			// showPub(1) is skipped when InAppManager.adsRemoved is set; hide undoes it with
			// hidePub(1).
			if (!InAppManager.adsRemoved){
				PluginScript.Instance.showPub(1);
			}
			setActive (true);
		}
	}
}
