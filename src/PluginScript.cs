/*
 * Bridges Unity game code to an Android native plugin layer (Core, Adskit, Inapp, Analytics,
 * GameServices, Zalrivia) behind one scene-persistent component. Inspector flags choose which
 * services are set up in Awake, and every matching public wrapper returns early when its flag is
 * off. Native results come back through public callback methods: ad load and close notifications,
 * "type/identifier" transaction strings, "identifier/price" strings, and base64 cloud data. These
 * are turned into C# events and per-item state in the inspector lists. Achievements and
 * leaderboards are looked up by their iOS id, and their Android id is what gets sent.
 * ScriptField<T> resolves a field or property by reflection and caches the result.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Ionic.Zlib;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using AndroidPlugin;
using EventHandler=AndroidPlugin.EventHandler;

public class PluginScript : MonoBehaviour
{
    public delegate void PluginCloudDelegate(string keyvalue);
    public delegate void PluginDataCloudDelegate(byte[] data);
    public delegate void PluginFinishCloudDelegate();


    public bool zalriviaEnabled;
    public bool inAppIOS;
    public bool inAppAndroid;
    public bool inAppWP8;

    /// <summary>
    /// When false, Awake sets the screen to never sleep; when true, the platform default timeout is
    /// kept.
    /// </summary>
    public bool screendimming = false;
    public bool tracker = false;
    public bool gameCenter = false;
    public bool pub = false;
    public bool testPub = false;
    public bool testInapp = false;
    public bool interstitiel = false;
    public bool cloud = false;
    [Space(10)]
    public string packageName;
    public string versionCode;
    public string googlshare;
    public string minipage;
    [trim]
    [Space(10)]
    public string interstitielAndroid;
    [trim]
    public string interstitielIphone;
    [trim]
    public string interstitielIpad;
    [trim]
    public string interstitielWp8;
    [Space(10)]
    public string idenTrackerIOS;
    public string idenTrackerWP8;

    [Space(10)]
    public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();

	public List<PluginProps.AdConfig> listAds = new List<PluginProps.AdConfig>();
	public List<PluginProps.AdVideoConfig> listVideoAds = new List<PluginProps.AdVideoConfig>();
    
    public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
    public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();
  
    public List<PluginProps.ServicesEvent> listEvents = new List<PluginProps.ServicesEvent>();
    
    /// <summary>
    /// Both events start with an empty handler, so raising them with no subscribers does nothing
    /// instead of throwing. Awake adds selfInAppTransaction, which keeps the paid flags in
    /// listInApp current.
    /// </summary>
    public event Action<bool, PluginProps.InAppType, string> InAppTransaction = (b,i,t)=> { };
    public event Action<string, string>         InAppPrice = (idApp, price)=> { };

    public string idApp;
    GameObject targetSIA;
    string callbackSIA;
    string pathSIA;
    public string eventHandler;
    public string eventHandlerWP8;

    /// <summary>
    /// Interstitial state: ready is set only by NotifyInterstitielLoaded, and both flags are
    /// cleared by NotifyInterstitielClosed. Together they stop a second show while one is open, and
    /// stop a show before a load has finished.
    /// </summary>
    private bool isInterstitielReady = false;
    private bool isInterstitielOpen = false;

    public bool zalriviaIsOpen = false;

    /// <summary>
    /// Only inAppAndroid is read here. inAppIOS and inAppWP8 have no effect on any in-app gate in
    /// this class.
    /// </summary>
    public bool inApp
    {
        get{
            return inAppAndroid;
        }
    }

    private static PluginScript instance = null;
    /// <summary>
    /// Falls back to a scene search when Awake has not run yet. It returns null if the scene has no
    /// PluginScript.
    /// </summary>
    public static PluginScript Instance
    {
        get{
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<PluginScript>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The order matters. The duplicate check comes before any native initialisation, so a second
    /// copy is removed before it can register ads or handlers again. Fake in-app items and ads are
    /// set up only after Core.Initialize.
    /// </summary>
    private void Awake()
    {
        if (!screendimming)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

        InAppTransaction += selfInAppTransaction;

        gameObject.name = "Plugin";
        // On Amazon builds game services are switched off before initGameCenter is reached. Every
        // achievement, leaderboard and quest wrapper that checks gameCenter then returns early.
        if (Core.IsAmazon())
        {
            gameCenter = false;
        }

        // Keeps one instance across scene loads. A later copy destroys both its component and its
        // game object and stops before any setup.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        if (testPub || testInapp)
        {
            gameObject.AddComponent<DEBUGMODE>();
        }

        // eventHandler holds a type name, resolved by Utils.GetTypeByName. The type is created
        // through its parameterless constructor and cast to AndroidPlugin.EventHandler, so it must
        // be that type or derive from it.
        Core.Initialize((EventHandler) Activator.CreateInstance(Utils.GetTypeByName(eventHandler)));


        if (zalriviaEnabled)
        {
            initZalriVia();
        }

        // Each test item is registered under its lowercased identifier, matching the lowercasing
        // in showBuyFeature and selfInAppTransaction.
        if (inApp && testInapp)
        {
            foreach (PluginProps.InApp i in listInApp)
            {
				Inapp.addFakeItem(i.identifier.ToLower(), "42 fake €");
            }
        }

        if (gameCenter)
        {
            initGameCenter();
        }

     
        if (pub)
        {
			// Banners and videos are numbered separately from 0. Each index equals the config's
			// position in its own list, and ShowVideo, IsVideoReady and Adskit_onVideoLoaded use
			// it to index listVideoAds. For example, two banners get 0 and 1, and the first video
			// also gets 0.
			int c = 0;
            foreach (PluginProps.AdConfig p in listAds)
            {
				initPub (c++, p);
            }
			c = 0;
			foreach (PluginProps.AdVideoConfig p in listVideoAds)
			{
				initPub (c++, p);
			}

            // The single interstitial is registered here, which is why preload and show always use
            // slot 0.
            if (interstitiel)
            {
				Adskit.addInterstitialAd(interstitielAndroid);
                InterstitielPreload();
            }
        }
        if (string.IsNullOrEmpty(idApp))
        {
            Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");
        }
    }

    /// <summary>
    /// Requests a load only while none is ready. This makes repeat calls harmless once an ad is
    /// loaded.
    /// </summary>
    void InterstitielPreload()
    {
        if (!pub)
        {
            return;
        }
        if (!isInterstitielReady) {
            Adskit.preloadInterstitialAd(0);
        }
    }

    public void openItunes(string s)
    {
        Application.OpenURL(s);
    }

    /// <summary>
    /// The open flag is set before the native show, so a second call before
    /// NotifyInterstitielClosed does nothing.
    /// </summary>
    public void InterstitielShow()
    {
        if (!pub)
        {
            return;
        }
        if (isInterstitielReady && !isInterstitielOpen)
        {
            isInterstitielOpen = true;
            Adskit.showInterstitialAd(0);
        }
    }

    /// <summary>
    /// Expected after the ad closes. It clears both flags and asks for the next ad at once, so the
    /// following show can succeed.
    /// </summary>
    public void NotifyInterstitielClosed ()
    {
        isInterstitielReady = false;
        isInterstitielOpen = false;
        InterstitielPreload ();
    }

    public void NotifyInterstitielLoaded ()
    {
        isInterstitielReady = true;
    }

    #region ZALRIVIA
    public void initZalriVia()
    {
        if (!zalriviaEnabled)
        {
            return;
        }
    
    }

    public void showMoreGames()
    {
        if (!zalriviaEnabled)
        {
            return;
        }
        Zalrivia.showMoreGames();

    }

    public void showOtherGames()
    {
        if (!zalriviaEnabled)
        {
            return;
        }
        Zalrivia.showOtherGames();
    }

    public void showNews()
    {
        if (!zalriviaEnabled)
        {
            return;
        }
        Zalrivia.showNews();
    }

    public void showPromo()
    {
        if (!zalriviaEnabled)
        {
            return;
        }
    }

    [Obsolete("Use native code instead")]
    public void startAsk4Rate()
    {
        Zalrivia.startAsk4Rate();
    }
    
    public void rate()
    {
        Core.showGooglePlayGamePage();
    }

    [Obsolete("Use native code instead")]
    public void showAsk4Rate()
    {
        Zalrivia.showAsk4Rate();
    }
    #endregion

    #region Adskit

    /// <summary>
    /// ready is cleared even when pub is off, so IsVideoReady stays false for that config. With pub
    /// on, the adcolony ids, the mediation id and the preload are sent in that order for the given
    /// index.
    /// </summary>
    public void initPub(int index, PluginProps.AdVideoConfig p)
    {
		p.ready = false;
        if (!pub)
        {
            return;
        }
        
        Debug.Log("init video pub (" + index + ")");
        Adskit.setupVideo(p.adcolonyAppID, p.adcolonyZoneID);
        Adskit.addVideo(p.mediationID);
        Adskit.preloadVideo(index);
    }

    void rewardBasedVideoAdDidStartPlaying()
    {
        Debug.Log("START PLAYING");
    }

	/// <summary>
	/// ready is cleared before showing, so IsVideoReady reports false until Adskit_onVideoLoaded
	/// marks the slot again. An index outside listVideoAds throws before any native call. onfinish
	/// is added to CollectionEventManager.onvideoend, not to a per-video callback.
	/// </summary>
	public void ShowVideo(int index, Action<ShowResult> onfinish)
	{
		if (!pub)
		{
			return;
		}
		listVideoAds[index].ready = false;
        CollectionEventManager.onvideoend += onfinish;
		Adskit.showVideo(index);
    }

    /// <summary>
    /// Native callback: marks the slot playable. The index must be a valid position in
    /// listVideoAds.
    /// </summary>
    public void Adskit_onVideoLoaded(int index)
    {
		listVideoAds[index].ready = true;
		Debug.Log("Adskit_onVideoLoaded (" + index + ") OK");
    }

	/// <summary>
	/// Requests a fresh load for the slot without touching its ready flag.
	/// </summary>
	public void Adskit_reload(int index)
	{
		Debug.Log("Adskit_onVideo UN Loaded (" + index + ") OK");
		Adskit.preloadVideo(index);
	}

	public bool IsVideoReady(int index)
	{
		
		if (!pub)
		{
			return false;
		}
		return listVideoAds[index].ready;
        
    }

    public void initPub(int index, PluginProps.AdConfig p)
    {
		if (!pub)
		{
			return;
		}
        if (testPub)
        {
            Debug.LogError("ATTENTION ! ON A MIS UNE PUB DE TEST !");
        }
		// The banner id depends on the device size. A big tablet uses identifierOnTabletAndroid, a
		// smaller tablet uses identifierOnSmallTabletAndroid, and anything else uses
		// identifierAndroid. testPub switches the provider to TEST for every banner.
		Adskit.addAdView(Utils.isBigTablet ? p.identifierOnTabletAndroid : (Utils.isTablet ? p.identifierOnSmallTabletAndroid : p.identifierAndroid),
			testPub ? Adskit.AdProvider.TEST : Adskit.AdProvider.LIVE,
			p.type_istablet, p.position);
        // Keywords are sent only when there is at least one. The index is the banner's position in
        // listAds, the same numbering Awake passes in.
        if (p.keywords.Length > 0)
			Adskit.setKeywords(index, p.keywords);
    }

    public void showPub(int idLastPub)
    {
        if (!pub)
        {
            return;
        }
        Adskit.showAds(idLastPub);
    }

    public void hidePub(int idLastPub)
    {
        if (!pub)
        {
            return;
        }
        Adskit.hideAds(idLastPub);
    }

    #endregion

    #region Events

    public void initTracker(string idTracker)
    {
        if (!tracker)
        {
            return;
        }
    }

    public void initCloud()
    {
        if (cloud)
        {
        }
    }

    public void track(string track)
    {
        if (!tracker)
        {
            return;
        }
		Analytics.trackAndDispatch(track);
    }

    public void trackDimension(int dimentionID, int val)
    {
        if (!tracker)
        {
            return;
        }
        // The int is sent as its decimal text, so 7 becomes "7". trackMetric does the same.
        Analytics.trackDim(dimentionID, "" + val);
    }

    public void trackMetric(int metricID, int val)
    {
        if (!tracker)
        {
            return;
        }
        Analytics.trackStat(metricID, "" + val);
    }

    /// <summary>
    /// Returns the Android id of the first listEvents entry whose name matches exactly, or null
    /// when none matches.
    /// </summary>
    public string idandroid_of_event(string name)
    {
        PluginProps.ServicesEvent e = listEvents.Find(x => x.name == name);
        if (e == null)
        {
            return null;
        }
        return e.idAndroid;
    }

    /// <summary>
    /// An unknown name reaches the native increment as a null id. Nothing here checks for that.
    /// </summary>
    public void SendServicesEvent(string name, int increment)
    {
        AndroidPlugin.GameServices.Events.increment(idandroid_of_event(name), increment);
    }

	#endregion


    #region GAMECENTER / GOOGLEPLAYGAME SERVICE

	public void initGameCenter()
	{
        if (!gameCenter)
        {
            return;
        }
    }

	public void resetAchievement()
	{
        if (!gameCenter)
        {
            return;
        }
	}

	/// <summary>
	/// Only the upper bound is checked. With three achievements, 2 returns 2 and 3 returns -1.
	/// </summary>
	int achivementExist(int idAchievement)
	{
		return (listAchievements.Count > idAchievement) ? idAchievement : -1;
	}

	/// <summary>
	/// Matches the iOS id exactly, including case, and returns the first matching index or -1. The
	/// caller then sends that entry's Android id.
	/// </summary>
	int achivementExist(string idAchievement)
	{
		for (int i = 0 ; i < listAchievements.Count ; i++)
		{
			if (listAchievements[i].idIOS.Equals(idAchievement))
			{
                return i;
			}
		}
		return -1;
	}

	#region ACHIEVEMENTS
	/// <summary>
	/// Checks run in a fixed order. A disabled service returns silently, an unknown id logs an
	/// error, and a signed-out player is skipped silently, so nothing is queued for later. The
	/// other achievement and score submit methods follow the same sequence.
	/// </summary>
	public void submitAchievement(string idAchievement)
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = achivementExist(idAchievement);
		if (id == -1)
		{
			Debug.LogError("Achievement -"+ idAchievement + "- not found");
			return;
		}

		if (!GameServices.isSignedIn())
		{
			return;
		}

		GameServices.Achievements.unlock(listAchievements[id].idAndroid);
	}

	[Obsolete("use string identifier")]
	public void submitAchievement(int idAchievement)
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = achivementExist(idAchievement);
		if (id == -1)
		{
			Debug.LogError("Achievement -"+ idAchievement + "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn())
		{
			return;
		}
		
		GameServices.Achievements.unlock(listAchievements[id].idAndroid);
    }

    /// <summary>
    /// Unlike the submit methods, this has no gameCenter check. It returns the configured entry, or
    /// null after logging.
    /// </summary>
    public PluginProps.Achievement GetAchievment(string idAchievement)
    {
        int id = achivementExist(idAchievement);
        if (id == -1)
        {
            Debug.LogError("Achievmennt -" + idAchievement + "- not found");
            return null;
        }

        return listAchievements[id];
    }

	public void submitAchievementIncrement(string idAchievement, int increment){
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = achivementExist(idAchievement);
		if (id == -1)
		{
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn())
		{
			return;
		}
		
		GameServices.Achievements.increment(listAchievements[id].idAndroid, increment);
	}

	[Obsolete("use string identifier")]
	public void submitAchievementIncrement(int idAchievement, int increment)
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = achivementExist(idAchievement);
		if (id == -1)
		{
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
		}

		if (!GameServices.isSignedIn())
		{
			return;
		}
		
		GameServices.Achievements.increment(listAchievements[id].idAndroid, increment);
	}

	#endregion

	#region LEADERBOARDS

	int leaderboardExist(int idLeaderboard)
	{
		return (listLeaderboards.Count > idLeaderboard) ? idLeaderboard : -1;
	}

	int leaderboardExist(string idLeaderboard)
	{
		for (int i = 0 ; i < listLeaderboards.Count ; i++)
		{
			if (listLeaderboards[i].idIOS.Equals(idLeaderboard))
			{
				return i;
			}
		}
		return -1;
	}

	public void submitScore(string idLeaderboard, int score)
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = leaderboardExist(idLeaderboard);
		if (id == -1)
		{
			Debug.LogError("leaderboard -"+ idLeaderboard + "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn())
		{
			return;
		}
		GameServices.Leaderboards.submitScore(listLeaderboards[id].idAndroid, score);
	}

    [Obsolete("use string identifier")]
	public void submitScore(int idLeaderboard, int score)
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		int id = leaderboardExist(idLeaderboard);
		if (id == -1)
		{
			Debug.LogError("leaderboard -"+ idLeaderboard + "- not found");
			return;
		}
		
		if (!GameServices.isSignedIn())
		{
			return;
		}
		GameServices.Leaderboards.submitScore(listLeaderboards[id].idAndroid, score);
	}

	#endregion

	#region QUESTS
	public void showQuests()
	{
	        if (!gameCenter)
	        {
	            return;
	        }
		GameServices.Quests.show(GameServices.Quests.Select.SELECT_ALL_QUESTS);
    }

    public void showLeaderboardAchievements()
    {
        if (!gameCenter)
        {
            return;
        }
	}

	/// <summary>
	/// Neither this method, showLeaderboards nor showLeaderboard checks the gameCenter flag.
	/// </summary>
	public void showAchievements()
	{
		AndroidPlugin.GameServices.Achievements.show();	
	}



	public void showLeaderboards()
	{
		// Exactly one configured leaderboard opens directly. Zero or several open the full list.
		if (listLeaderboards.Count == 1) {
			AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[0].idAndroid);
		} else {
			AndroidPlugin.GameServices.Leaderboards.showAll();
		}
	}

	/// <summary>
	/// An unknown id is logged and opens nothing.
	/// </summary>
	public void showLeaderboard(string id)
	{
		int i = leaderboardExist(id);
		if (i == -1)
		{
			Debug.LogError("leaderboard -"+ id + "- not found");
			return;
		}
		AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[i].idAndroid);
	}


	#endregion

	#region LOGIN

	public void GPGSLogin()
	{
		GameServices.signIn();
	}
	
	public void GPGSLogout()
	{
		GameServices.signOut();
	}

	public bool isSignedIn()
	{
		return GameServices.isSignedIn();
	}

	#endregion

    #endregion




    #region INAPP

    /// <summary>
    /// Only the lowercased featureID reaches the store; title and desc are not used.
    /// </summary>
    public void showBuyFeature(string featureID, string title, string desc)
    {
        if (!inApp)
        {
            return;
        }
        Inapp.requestPurchase(featureID.ToLower());
    }

    public void restorePurchases()
    {
        if (!inApp)
        {
            return;
        }
        Inapp.requestRestoreTransactions();
    }

    #endregion

    #region NEWSLETTER
    public string newsletterURl
    {
        get
        {
            string pname = getPName ();
            // Keeps the text after the last dot of the package name, so "com.studio.mygame" gives
            // "mygame". A name without a dot is used whole.
            return "http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=" + pname.Substring(pname.LastIndexOf(".")+1);
        }
    }

    #endregion

    #region FACEBOOK
    public void showMagmaFacebook()
    {
        showFacebook("YOUR_FACEBOOK_PAGE_ID");
    }

    /// <summary>
    /// Uses the Facebook app scheme when Core reports the app is installed, and otherwise the web
    /// page.
    /// </summary>
    public void showFacebook(string idPage)
    {
        if (Core.HasFacebookApp())
        {
            Application.OpenURL("fb://page/" + idPage);
        } else
        {
            Application.OpenURL("http://www.facebook.com/" + idPage);
        }
    }
    #endregion

    #region SHARING
    public void share(string msg, string subject, string title, string shareURL)
    {
        Core.share(msg, subject, title, shareURL);
    }
    /// <summary>
    /// Only records where the result should go. OnFinishSaveImageInAlbum later reports the saved
    /// path to target through callback.
    /// </summary>
    public void saveImageInAlbum(string path, GameObject target, string callback)
    {
        targetSIA = target;
        callbackSIA = callback;
        pathSIA = path;
    }

    /// <summary>
    /// Sends the stored path, not the argument n. It clears the target afterwards, so a repeated
    /// notification sends nothing.
    /// </summary>
    void OnFinishSaveImageInAlbum(string n)
    {
        if (targetSIA != null)
        {
            targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
        }
    targetSIA = null;
    }

#endregion

#region PUSH-NOTIFICATIONS

    public void cancelAllNotifications()
    {
    }

    public void notify(int seconds, string msg)
    {
    }

    public void notifyRepeat(int seconds, string msg, PluginProps.CalendarUnit unit)
    {
    }
    #endregion


    #region WEBVIEW

#pragma warning disable 618
    [Obsolete("use Application.openURL")]
    public void showWeb(string title, string url)
    {
        AndroidPlugin.Core.showBrowser(url);
    }
#pragma warning restore 618
    #endregion


    #region CLOUD

    /// <summary>
    /// Writes the whole blob to app-state slot 0 right away, replacing whatever the slot held.
    /// </summary>
    public void saveDataForCloud(byte[] data)
    {
        if (!cloud)
        {
            return;
        }
        AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
    }

    [Obsolete("use android compatible API")]
    public void saveBoolForCloudIOS(string key, bool val)
    {
        if (!cloud)
        {
            return;
        }
    }

    [Obsolete("use android compatible API")]
    public void saveIntForCloudIOS(string key, int val)
    {
        if (!cloud)
        {
            return;
        }
    }
    

    [Obsolete("use android compatible API")]
    public void saveFloatForCloudIOS(string key, float val)
    {
        if (!cloud)
        {
            return;
        }
    }

    [Obsolete("use android compatible API")]
    public void saveStringForCloudIOS(string key, string val)
    {
        if (!cloud)
        {
            return;
        }
    }

    public event PluginCloudDelegate CloudChange = delegate { };
    public event PluginFinishCloudDelegate CloudFinish = delegate { };

    #endregion

    public string getPName()
    {
        return packageName;  
    }

    /// <summary>
    /// The identifier match ignores case, and every matching entry is updated. A successful
    /// purchase or any restore sets paid. A buy with any other type clears paid. A call with buy
    /// false and no restore changes nothing; for example, transactionNok("0/gems") leaves gems as
    /// it was whenever type 0 is not InAppRestored.
    /// </summary>
    void selfInAppTransaction(bool buy, PluginProps.InAppType ty, string identifier)
    {
        foreach (PluginProps.InApp i in listInApp)
        {
            if (i.identifier.ToLower().Equals(identifier.ToLower()))
            {
                if ((buy && ty == PluginProps.InAppType.InAppBuyed) || ty == PluginProps.InAppType.InAppRestored)
                {
                    i.paid = true;
                    i.changed(true);
                }
                else if (buy)
                {
                    i.paid = false;
                    i.changed(false);
                }
            }
        }
    }

    /// <summary>
    /// Expects "type/identifier", with the type as an integer, so "1/gems" gives InAppType 1 and
    /// "gems". A string without a slash or with a non-numeric type throws. Any text after a second
    /// slash is dropped.
    /// </summary>
    public void getTypeInApp(string str, out PluginProps.InAppType type, out string identifier)
    {
        string[] result = str.Split('/');
        type = (PluginProps.InAppType) int.Parse(result[0]);
        identifier = result[1];

    }

    /// <summary>
    /// Native success callback; the parsed type and identifier are raised with buy set to true.
    /// transactionNok raises the same event with false.
    /// </summary>
    public void transactionOk(string idInApp)
    {
        if (InAppTransaction != null)
        {
            PluginProps.InAppType type;string identifier;
            getTypeInApp(idInApp, out type, out identifier);
            InAppTransaction(true, type, identifier);
        }
    }

    public void transactionNok(string idInApp)
    {
        if (InAppTransaction != null) {
            
            PluginProps.InAppType type; string identifier;
            getTypeInApp(idInApp, out type, out identifier);
            InAppTransaction(false, type, identifier);
        }
    }

    public void transaction(bool buy, PluginProps.InAppType type, string idInApp)
    {
        if (InAppTransaction != null) {
            InAppTransaction(buy, type, idInApp);
        }
    }

    /// <summary>
    /// Expects "identifier/price", for example "gems/1.99". Unlike selfInAppTransaction, the match
    /// is exact and case-sensitive. Only the first matching item is stored and announced; an
    /// unknown id changes nothing and raises nothing.
    /// </summary>
    public void retrievePrice(string idInApp)
    {
        string[] result = idInApp.Split('/');
        foreach (PluginProps.InApp i in listInApp)
        {
            if (i.identifier == result[0])
            {
                i.price = result[1];
                if (InAppPrice != null)
                {
                    InAppPrice(result[0], result[1]);
                }
                break;
            }
        }
    }
     
    /// <summary>
    /// Returns the price stored by retrievePrice for an exact identifier match, or null when no
    /// item matches.
    /// </summary>
    public string getPrice(string idInApp)
    {
        foreach (PluginProps.InApp i in listInApp)
        {
            if (i.identifier == idInApp)
            {
                return i.price;
            }
        }
        return null;
    }

    public void changeCloudValue(string keyvalue)
    {
        if (CloudChange != null)
        {
            CloudChange(keyvalue);
        }
    }

    /// <summary>
    /// The keyvalue argument is not passed on; subscribers only learn that the change has finished.
    /// </summary>
    public void finishChangeCloud(string keyvalue)
    {
        if (CloudFinish != null)
        {
            CloudFinish();
        }
    }

    public event PluginDataCloudDelegate CloudData = delegate { };
    /// <summary>
    /// Decodes the base64 text from the native side and forwards the bytes. Input that is not valid
    /// base64 throws FormatException before any subscriber runs.
    /// </summary>
    public void DataCloud(string data)
    {
        byte[] tabbyte = Convert.FromBase64String(data);
        DataCloud(tabbyte);
    }
    public void DataCloud(byte[] data)
    {
        if (CloudData != null)
        {
            CloudData(data);
        }
    }

    public string getCountryCode()
    {
        return Core.getCountry();
    }

    /// <summary>
    /// These two only toggle zalriviaIsOpen; nothing else in the class reads the flag.
    /// </summary>
    [Obsolete("it's not the job of the plugin")]
    void ZALRIVIAListOpen()
    {
        zalriviaIsOpen = true;
    }
    [Obsolete("it's not the job of the plugin")]
    void ZALRIVIAListClose()
    {
        zalriviaIsOpen = false;
    }
}

/// <summary>
/// Describes where a value lives. In singleton mode it is a static property singletonInstance on
/// type singletonTy, then singletonField on that instance. Otherwise it is the component named ty
/// on mb, then field on it.
/// </summary>
[Serializable]
public abstract class ScriptFieldRoot
{
    public GameObject mb;
    public string ty;
    public string field;
    public bool isSingleton;
    public string singletonTy;
    public string singletonInstance;
    public string singletonField;
}

[Serializable]
public class ScriptField<T> : ScriptFieldRoot
{
    /// <summary>
    /// Once initialized_ is set, the cached t is returned without any new reflection until reset()
    /// is called.
    /// </summary>
    bool initialized_ = false;
    T t;

    public void reset()
    {
        initialized_ = false;
    }

    /// <summary>
    /// Label only, for example "GameManager/Instance/score" in singleton mode or "Player/score"
    /// otherwise.
    /// </summary>
    public string smallName
    {
        get{
            if (isSingleton)
            {
                return singletonTy + "/" + singletonInstance + "/" + singletonField;
            } else {
                return mb.name + "/" + field;
            }
        }
    }

    public T f
    {
        get
        {
            // The flag is set before the lookup. A failed lookup returns default(T) now, and every
            // later read returns the unset cache, which is also default. The lookup is not retried
            // until reset().
            if (initialized_ == false)
            {
                initialized_ = true;
                if (isSingleton)
                {
                    // The type is searched only in the executing assembly, by its full name.
                    Type singletonType = System.Reflection.Assembly.GetExecutingAssembly().GetType(singletonTy);

                    System.Reflection.PropertyInfo tiProp = singletonType.GetProperty(singletonInstance);
                    if (tiProp == null)
                    {
                        return default(T);
                    }
                    object ti = tiProp.GetValue(null, null);

                    if (ti == null)
                    {
                        return default(T);
                    }
                    // A public field is tried first, then a property of the same name. A value
                    // that is not a T makes the cast throw.
                    System.Reflection.FieldInfo fieldInfo = singletonType.GetField(singletonField);
                    if (fieldInfo == null)
                    {
                        System.Reflection.PropertyInfo propertyInfo = singletonType.GetProperty(singletonField);
                        if (propertyInfo == null)
                        {
                            return default(T);
                        }
                        t = (T) propertyInfo.GetValue(ti, null);
                    } else 
                    {
                        t = (T)fieldInfo.GetValue(ti);
                    }
                } else 
                {
                    if (mb == null)
                    {
                        return default(T);
                    }

                    // Looks the component up by its type name string. Which field or property is
                    // read then depends on the component's runtime type.
                    Component c = mb.GetComponent(ty);
                    if (c == null)
                    {
                        return default(T);
                    }

                    Type type = c.GetType();
                    if (type == null)
                    {
                        return default(T);
                    }

                    System.Reflection.FieldInfo fieldInfo = type.GetField(field);
                    if (fieldInfo == null)
                    {
                        System.Reflection.PropertyInfo propertyInfo = type.GetProperty(field);
                        if (propertyInfo == null)
                        {
                            return default(T);
                        }
                        t = (T) propertyInfo.GetValue(c, null);
                    } else 
                    {
                        t = (T)fieldInfo.GetValue(c);
                    }
                }
            }
            return t;
        }
    }
}

/// <summary>
/// Closes the generic over IIntObservable as a concrete, non-generic subclass.
/// </summary>
[Serializable]
public class ScriptFieldIntObservable : ScriptField<IIntObservable>
{

}
