/*
 * Shows a popup with a single OK button over a fader. Its transition drives input: once it has
 * played in, onFinish enables the button and Escape. OK or Escape disables them and plays the
 * exit, and when that finishes onFinish hands input back to the settings screen and turns the
 * object off.
 */
using UnityEngine;

public class RemoveAdsPopup : MonoBehaviour
{
	public TransitionWidget fader;

	public MenuButton buttonOk;

	private bool _activated = false;

	private TransitionWidget _transition;
	
	private readonly Color ENABLED_COLOR = Color.white;
	private readonly Color DISABLED_COLOR = Color.gray;

	void Awake()
	{
		_transition = GetComponent<TransitionWidget>();
		_transition.ResetToBeginning();

		gameObject.SetActive(false);
	}
	
	void Update()
	{
		// Escape works only once the popup is activated, and is ignored while zalriviaIsOpen is
		// set.
		if (Input.GetKeyDown(KeyCode.Escape) && _activated)
		{
			if(PluginScript.Instance.zalriviaIsOpen) return;
			SoundManager.Instance.PlaySound("sfx_menu_back");
			back();
		}
	}

	private void setActivated(bool active)
	{
		_activated = active;
		
		buttonOk.setActive(active);
	}

	public void show()
	{
		gameObject.SetActive(true);

		_transition.ComeIn();
		fader.ComeIn();
	}

	public void hide()
	{
		_transition.Leave();
		fader.Leave();
	}
	
	public void clickHandler(MenuButton button)
	{
		if (!_activated)
			return;
		
		switch (button.type)
		{
			case MenuButton.ButtonType.OK:
				SoundManager.Instance.PlaySound("sfx_menu_back");
				setActivated(false);
				hide();
				break;
			default:
				break;
		}
	}
	
	public void onFinish()
	{
		if(_transition.IsPlayed)
		{
			setActivated(true);
		}
		else
		{
			SettingsUI.Instance.activate();
			gameObject.SetActive(false);
		}
	}

	public void back()
	{
		PluginScript.Instance.track("home/removeads/back");
		setActivated(false);
		hide();
	}
}
