using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {
    [Header("Nombre de continue disponible par partie")]
    public int continueNb;
	
    [Header("mode test du Ads Unity")]
    public bool testMode;

    // on incrémente unityAdsRetrys pour tracker le retry utilisé (numero de play)
    public static int unityAdsRetrys = 0;
    #region singleton
    private static UnityAdsManager _instance;
    #endregion
	public static UnityAdsManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<UnityAdsManager>();
			}
			return _instance;
		}
	}

    public void Awake()
    {
        if (_instance == null){
            _instance = this;
        }
    }

    public void Start()
    {
        // initialisation du unity ads
        initUnityAds(testMode);
        // The object survives scene loads. A second instance loaded later does not replace
        // _instance.
        DontDestroyOnLoad(this);
    }

    //methode servant à initialisé le unity ads
    public void initUnityAds(bool test)
    {
        // si c'est supporté
        if (!Advertisement.isSupported) return;
        // Ads are initialized only on platforms where they are supported.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", test);
    }

    //méthode qui répond au succès ou non de la publicité en UnityAds
    public void UnityAdsResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video grants the continue. Skipped and failed videos both go to game
            // over.
            case ShowResult.Finished:
                PluginScript.Instance.track("unityads/videofinished/"+unityAdsRetrys);
                ContinueAdsUI.Instance.onAdsFinish();
                break;
            case ShowResult.Skipped:
                PluginScript.Instance.track("unityads/videoskipped/"+unityAdsRetrys);
                ContinueAdsUI.Instance.gotoGameOver();
                break;
            case ShowResult.Failed:
                PluginScript.Instance.track("unityads/videofailed/"+unityAdsRetrys);
                ContinueAdsUI.Instance.gotoGameOver();
                break;
        }
    }
    
    // vérifie s'il reste des continues disponibles
    public bool hasRetryLeft()
    {
        // For example, with continueNb 1 a continue is allowed only while the count is 0.
        return unityAdsRetrys < continueNb;
    }
}
