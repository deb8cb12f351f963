/*
 * Shows the sign-in popup from the home menu, with connect, leaderboard, achievement and close
 * buttons. refresh sets the connect label and the two service buttons from the sign-in state, and
 * also updates the home menu's social icon. Input is enabled when the transition finishes
 * entering; when the exit finishes, onFinish activates HomeUI and turns this object off.
 */
using UnityEngine;

public class SocialPopup : MonoBehaviour
{
	public TransitionWidget fader;

	public MenuButton buttonClose;
	public MenuButton buttonConnect;
	public MenuButton buttonLeaderboard;
	public MenuButton buttonAchievement;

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
		
		buttonConnect.setActive(active);
		// Leaderboard and achievements stay disabled while not signed in, even when the popup is
		// active.
		buttonLeaderboard.setActive(active && PluginScript.Instance.isSignedIn());
		buttonAchievement.setActive(active && PluginScript.Instance.isSignedIn());
		buttonClose.setActive(active);
	}

	public void show()
	{
		gameObject.SetActive(true);
		refresh();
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
			case MenuButton.ButtonType.SOCIAL_CLOSE:
				SoundManager.Instance.PlaySound("sfx_menu_back");
				back();
				break;
			case MenuButton.ButtonType.SOCIAL_CONNECT:
				SoundManager.Instance.PlaySound("sfx_menu_click");
				// The connect button toggles: when signed in it logs out and forces the signed-out
				// view without checking again; otherwise it logs in and re-reads the sign-in
				// state.
				if(AndroidPlugin.GameServices.isSignedIn())
				{
					PluginScript.Instance.GPGSLogout();
					refresh(false);
				}
				else
				{
					PluginScript.Instance.GPGSLogin();
					refresh();
				}
				break;
			case MenuButton.ButtonType.SOCIAL_LEADERBOARD:
				SoundManager.Instance.PlaySound("sfx_menu_click");
				PluginScript.Instance.track ("home/leaderboard");
				PluginScript.Instance.showLeaderboards();
				break;
			case MenuButton.ButtonType.SOCIAL_ACHIEVEMENTS:
				SoundManager.Instance.PlaySound("sfx_menu_click");
				PluginScript.Instance.track ("home/achievements");
				PluginScript.Instance.showAchievements();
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
			HomeUI.Instance.activate();
			gameObject.SetActive(false);
		}
	}
	
	public void refresh()
	{
		refresh(PluginScript.Instance.isSignedIn());
	}
	
	/// <summary>
	/// When true, the connect button offers to disconnect and the two service buttons are white and
	/// clickable; when false, it offers to connect and they are gray and off.
	/// </summary>
	public void refresh(bool active)
	{
		if (active)
		{
			buttonConnect.GetComponentInChildren<TranslatedLabel>().setLabelRes("res_google_disconnect");
			buttonLeaderboard.label.color = ENABLED_COLOR;
			buttonLeaderboard.setActive(true);
			buttonAchievement.label.color = ENABLED_COLOR;
			buttonAchievement.setActive(true);
		}
		else
		{
			buttonConnect.GetComponentInChildren<TranslatedLabel>().setLabelRes("res_google_connect");
			buttonLeaderboard.label.color = DISABLED_COLOR;
			buttonLeaderboard.setActive(false);
			buttonAchievement.label.color = DISABLED_COLOR;
			buttonAchievement.setActive(false);
		}
		
		HomeUI.Instance.refreshSocial(active);
	}
	
	public void back()
	{
		setActivated(false);
		hide();
	}
}
