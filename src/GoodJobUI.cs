/*
 * Runs the end-of-stage result screen. showGoodJob fades in the title after one second and the
 * background after two. When the background reports it has played in, onFinish fills in zone,
 * difficulty, stars and score and pauses time. Input stays off until the home button finishes
 * entering; then clickHandler either moves to the next stage or loads the home or level-selection
 * scene. Escape and back both go home.
 */
using UnityEngine;

public class GoodJobUI : MonoBehaviour
{
	/// <summary>
	/// Indexed by GameManager.selectedHardness, so only values 0 to 3 are valid.
	/// </summary>
	public static readonly string[] HARDNESS = { "res_easy", "res_medium", "res_hard", "res_extreme" };

	public GameObject background;
	public GameObject title;

	public TranslatedLabel level;
	public TranslatedLabel hardness;

	public GoodjobStars stars;
	public UILabel score;
	public UILabel best;

	public MenuButton buttonContinue;
	public MenuButton buttonHome;

	private bool _activated = false;
	private TweenPosition _titlePos;
	private TweenAlpha _titleAlpha;
	private TransitionWidget _titleTransition;
	private TransitionWidget _bgTransition;

	private static GoodJobUI _instance = null;
	public static GoodJobUI Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
		_titlePos = title.GetComponent<TweenPosition>();
		_titleAlpha = title.GetComponent<TweenAlpha>();
		_titleTransition = title.GetComponent<TransitionWidget>();
		_bgTransition = background.GetComponent<TransitionWidget>();

		// Hidden at startup; showGoodJob turns it back on, and the title's exit in onFinish turns
		// it off again.
		gameObject.SetActive(false);
		background.gameObject.SetActive(false);
		title.GetComponent<UILabel>().alpha = 0;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _activated) {
			// Escape is ignored while zalriviaIsOpen is set.
			if(PluginScript.Instance.zalriviaIsOpen) return;
			PluginScript.Instance.track ("goodjob/back");
			SoundManager.Instance.PlaySound ("sfx_menu_back");
			back ();
		}
	}

	public void setActivated(bool active)
	{
		_activated = active;
		buttonContinue.setActive(active);
		buttonHome.setActive(active);
	}

	public void showGoodJob()
	{
		gameObject.SetActive(true);
		setActivated(false);

		_titlePos.delay = 1;
		_titleAlpha.delay = 1;
		_titleTransition.ComeIn();

		showBackground();
		Director.Instance.isGameEnded = true;

		if (!SoundManager.Instance.noMusic) {
			SoundManager.Instance.PlaySound("jingle_goodjob", 0.5f);
		}
		SoundManager.Instance.PlayMusic("music_endjob", 3.5f);
	}

	public void showBackground()
	{
		background.gameObject.SetActive(true);
		background.GetComponent<TweenAlpha>().delay = 2f;
		background.GetComponent<UIWidget>().alpha = 0;
		_bgTransition.ComeIn();
	}

	public void showMenus()
	{
		// With selectedPlanet 2 and selectedZone 0, {0} becomes "2" and {1} becomes "1", since the
		// zone is shown one-based.
		level.setLabel(TextManager.translate["res_zone"].Replace("{0}", GameManager.selectedPlanet.ToString()).Replace("{1}", (GameManager.selectedZone + 1).ToString()));
		hardness.setLabel("- " + TextManager.translate[HARDNESS[GameManager.selectedHardness]] + " -");
		
		stars.value = GameManager.Instance.collectedStars;
		stars.show();

		// Pads to ten digits, so 1234 becomes "0000001234".
		score.text = Score.Instance.score.ToString("D10");
		buttonContinue.show();
		buttonHome.show(0.1f);

		int prevScore = Director.Instance.previousBestScore;
		// Shown only for a strict new record; a score equal to the previous best keeps it hidden.
		best.gameObject.SetActive(Score.Instance.score > prevScore);
	}

	public void hide()
	{
		background.GetComponent<TweenAlpha>().delay = 0f;
		_bgTransition.Leave();
		hideMenus();
	}

	public void hideMenus()
	{
		_titlePos.delay = 0;
		_titleAlpha.delay = 0;
		_titleTransition.Leave();

		stars.hide();
		buttonContinue.hide();
		buttonHome.hide();

		PluginScript.Instance.hidePub(0);
	}

	public void onFinish(GameObject target)
	{
		switch (target.name)
		{
			case "Title":
				// When the title has finished leaving rather than entering, the screen is done:
				// the object is turned off and mouse-down is forced on the player inputs.
				if (_titleTransition.IsPlayed) {
				}
				else {
					gameObject.SetActive(false);
					PlayerInputs.Instance.forceMouseDown(true);
				}
				break;
			case "Background":
				if(_bgTransition.IsPlayed) {
					showMenus();
					TimeHelper.Instance.Pause();
					if(!InAppManager.adsRemoved)
						PluginScript.Instance.showPub(0);
				}
				break;
			case "Button_Home":
				// Input is enabled only once the home button's entrance has played.
				if (target.GetComponent<TransitionWidget>().IsPlayed)
				{
					setActivated(true);
				}
				break;
			default:
				break;
		}
	}

	public void clickHandler(MenuButton button)
	{
		if(!_activated)
			return;

		switch (button.type)
		{
			case MenuButton.ButtonType.GOODJOB_CONTINUE:
				setActivated(false);
				Squadron.Instance.MainShipController.Shield.deactivate();

				PluginScript.Instance.track("goodjob/continue");
				SoundManager.Instance.PlaySound("sfx_menu_click");
				clearSounds();
				// For planet 3 zone 9, hardness below 3 loads level selection, where
				// HomeUI.setToEndOut raises the hardness by one and resets to planet 1 zone 0; at
				// hardness 3 it goes home instead. Every other zone moves to the next stage in
				// place.
				if(GameManager.selectedPlanet == 3 && GameManager.selectedZone == 9) {
					if(GameManager.selectedHardness < 3) {
						returnToSelection();
					}
					else {
						returnToHome();
					}
				}
				else {
					Director.Instance.NextStage();
					PlayerInputs.Instance.forceMouseDown();
					hide();
				}
				break;
			case MenuButton.ButtonType.GOODJOB_HOME:
				setActivated(false);
				PluginScript.Instance.track("goodjob/home");
				SoundManager.Instance.PlaySound("sfx_menu_click");
				returnToHome();
				break;
			default:
				break;
		}
	}

	public void back()
	{
		setActivated(false);
		returnToHome();
	}

	public void testAsk4Rate()
	{
		// Acts only after the stars have played in; it enables the buttons, then disables them
		// again if the rate prompt is shown so the prompt takes the input.
		if (stars.GetComponent<TransitionWidget>().IsPlayed)
		{
			setActivated(true);
			if (PrefManager.showAsk4RateAtGoodJob())
			{
				setActivated(false);
				Ask4RatePopup.Instance.show();
			}
		}
	}

	public void clearSounds()
	{
		SoundManager.Instance.StopAllCoroutines();
		SoundManager.Instance.StopSoundFadeOut("jingle_goodjob", 0.5f);
		SoundManager.Instance.StopSoundFadeOut("music_endjob", 0.5f);
	}


	private void returnToHome()
	{
		clearSounds();
		hideMenus();
		PluginScript.Instance.hidePub(0);
		LoadingMenuUI.Instance.show(LoadingUI.NextScene.Home);
	}

	private void returnToSelection()
	{
		clearSounds();
		hideMenus();
		PluginScript.Instance.hidePub(0);
		LoadingMenuUI.Instance.show(LoadingUI.NextScene.Level);
	}
}
