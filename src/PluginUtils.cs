/*
 * Handles menu buttons that pass work to PluginScript: Facebook, more games, sharing, the
 * newsletter, privacy, the leaderboards and rating. Most handlers check and set the shared locked
 * flag, play the click sound through sfxButton, and do their work and clear the flag only in the
 * callback, so presses made during that time are ignored. The single instance is found lazily and
 * kept across scene loads, and any duplicate removes itself in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PluginUtils : MonoBehaviour
{

    public bool playsounds;
	/// <summary>
	/// Cached result of the lazy lookup in shared.
	/// </summary>
	private static PluginUtils instance;

    [HideInInspector]
    public bool locked;

	public RefAudioClip sfx_menu_click;

	public PlayerPreferenceBool ask4Rate_never;

	[default_translation_key("app_name")]
    public TranslatedString app_name;

    [default_translation_key("res_share")]
    public TranslatedString res_share;

    [default_translation_key("share_subject")]
    public TranslatedString share_subject;

    [default_translation_key("share_title")]
    public TranslatedString share_title;

    [achievment]
	public string facebookAchievment;
    [achievment]
	public string moreGamesAchievment;
    [achievment]
	public string shareAchievment;
    [achievment]
	public string newsletterAchievment;

	[Header("Ask4Rate")]
	public Button.ButtonClickedEvent Ask4RateYesEvent;
	public Button.ButtonClickedEvent Ask4RateNoEvent;

	/// <summary>
	/// Returns the cached instance or, while that is null, the first PluginUtils found in the
	/// scene, which is null if none exists.
	/// </summary>
	public static PluginUtils shared {
		get {
			if(instance == null){
				instance = GameObject.FindObjectOfType<PluginUtils>();
			}
			return instance;
		}
	}

    public void Awake()
    {
		// Only the instance that shared resolves to is kept; any other destroys just this
		// component and skips showing the promo.
		if (PluginUtils.shared == this)
		{
			DontDestroyOnLoad(this);	
		}
		else
		{
			Destroy(this);
			return;		
		}
		PluginScript.Instance.showPromo();
    }

    /// <summary>
    /// Each parameterless handler passes a fixed analytics path to its overload that takes a track
    /// string.
    /// </summary>
    public void OnFacebook()
    {
        this.OnFacebook("Home/Facebook");
    }

    public void OnFacebook(string track)
    {
		// locked is cleared only inside the sound callback, so every locked handler ignores
		// presses until that callback has run.
		if(locked)return;
		locked=true;
		sfxButton(delegate {
	        if (PluginScript.Instance != null)
	        {
	            PluginScript.Instance.track(track);
	            PluginScript.Instance.submitAchievement(facebookAchievment);
	        }
	        PluginScript.Instance.showMagmaFacebook();
			locked=false;
		});
        
    }
    
    public void OnAppofDayClicked()
    {
		if(locked)return;
		locked=true;
		sfxButton(delegate {
	        FindObjectOfType<AppOfTheDayU5>().Clicked();
			locked=false;
		});
    }

    public void OnMoreGames()
    {
        this.OnMoreGames("Home/MoreGames");
    }

    public void OnMoreGames(string track)
    {
		if(locked)return;
		locked=true;
		sfxButton(delegate {
	        PluginScript.Instance.showMoreGames();
	        PluginScript.Instance.track(track);
	        PluginScript.Instance.submitAchievement(moreGamesAchievment);
			locked=false;
		});
    }

    public void OnOtherGames()
    {
        this.OnOtherGames("Quit/OtherGames");
    }
    
    public void OnOtherGames(string track)
    {
		if(locked)return;
		locked=true;
		sfxButton(delegate {
	        PluginScript.Instance.showOtherGames();
	        PluginScript.Instance.track(track);
	        PluginScript.Instance.submitAchievement(moreGamesAchievment);
			locked=false;
		});
    }

    public void OnShare()
    {
        this.OnShare("Home/Share");
    }

    public void OnShare(string track)
    {
		if(locked)return;
		locked=true;
		sfxButton(delegate {
	        PluginScript.Instance.track(track);
	        PluginScript.Instance.submitAchievement(shareAchievment);
	        // %1s is replaced with the app name and %2s with the share link in the text, and
	        // subject and title get only the app name.
	        string appName = this.app_name.str;
	        string shareText = this.res_share.str;
	        shareText = shareText.Replace("%1s", appName);
	        shareText = shareText.Replace("%2s", PluginScript.Instance.googlshare);
	        print(shareText);
	        PluginScript.Instance.share(shareText, this.share_subject.str.Replace("%1s", appName), this.share_title.str.Replace("%1s", appName), PluginScript.Instance.googlshare);
			locked=false;
		});
    }

    public void OnNewsletter()
    {
        this.OnNewsletter("Home/Newsletter");
    }


    public void OnNewsletter(string track)
    {
		if(locked)return;
		locked=true;
        // Tracking and reading the URL happen at once, before the click sound; only the
        // achievement and opening the link wait for the callback.
        PluginScript.Instance.track(track);
        string url = PluginScript.Instance.newsletterURl;
        print("URL=" + url);
		sfxButton(delegate {
	        PluginScript.Instance.submitAchievement(newsletterAchievment);
	        Application.OpenURL(url);
			locked=false;
		});
    }

    public void OnPrivacy()
    {
        this.OnPrivacy("Settings/privacyPolicy");
    }
    public void OnPrivacy(string track)
    {
		if(locked)return;
		locked=true;
        PluginScript.Instance.track(track);
		sfxButton(delegate {
        	Application.OpenURL("http://www.renrivan.com/privacypolicy/");
			locked=false;
		});
    }

    public void GameCenter()
    {
        this.GameCenter("Home/GameCenter");
    }

    public void GameCenter(string track)
    {
		if(locked)return;
		locked=true;
		sfxButton (delegate {
	        PluginScript.Instance.track(track);
	        PluginScript.Instance.showLeaderboardAchievements();
			locked=false;
		});
    }

    /// <summary>
    /// These calls ignore locked and play no click sound.
    /// </summary>
    public void LoadLeaderboards()
    {
        PluginScript.Instance.showLeaderboards();
    }

    public void LoadAchievments()
    {
        PluginScript.Instance.showAchievements();
    }

    public void LoadQuests()
    {
        PluginScript.Instance.showQuests();
    }

    public void PlayServicesLogin()
    {
        AndroidPlugin.GameServices.signIn();
    }

    public void PlayServicesLogout()
    {
        AndroidPlugin.GameServices.signOut();
    }

	public void Ask4RateYes(){
		if(locked)return;
		locked=true;
		CommonAnalytics.Ask4RateYes(ask4Rate_never.val);
		sfxButton(delegate {
        	PluginScript.Instance.rate();
			Ask4RateYesEvent.Invoke();
			locked=false;
		});
    }

    /// <summary>
    /// Unlike Ask4RateYes, this ignores locked and raises its event at once, with no click sound.
    /// </summary>
    public void Ask4RateNo()
    {
		CommonAnalytics.Ask4RateNo(ask4Rate_never.val);
		Ask4RateNoEvent.Invoke();
    }

	/// <summary>
	/// Runs a straight away when sounds are off; otherwise it passes a to SoundEventManager as the
	/// callback for the click clip.
	/// </summary>
	void sfxButton(System.Action a){
		if(playsounds){
			SoundEventManager.I.Play(sfx_menu_click, a);
		}
		else a();
	}

}
