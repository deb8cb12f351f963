using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;
using AndroidPlugin.Events;
using RenriVan;
using WorkAround;
using Ionic.Zlib;

public class zalrivia : MonoBehaviour {

	public class PromoInfo
	{
		public string title;
		public string description;
		public string iconUrl;
	}

	public UIRootZALRIVIABase uiRootPrefab;
	private bool ready = false;
	public ApiBase api = null;
	public bool reset_prefs = false;

	public bool notifAllowed = true;
	public string PackageName = "";
	
	[HideInInspector]
	public bool newsLoaded = false;
	
	[HideInInspector]
	public UIRootZALRIVIABase uirootZalrivia;
	
	public ZALRIVIAAppOfDayBase MMUSIAappOfDay;

	//Callback
	public GameObject target = null;	// Target object where to send the message	
	public string targetCallback = "";	// Method to call on target	
	
	public string RefererComplement = "";

	// Implement singleton pattern
	static private zalrivia instance = null;
	
	// Fail auto retry
	private int trycount = 0;
	
	public static string apiUrl = "https://api.renrivan.example/api/zalrivia.ashx";
	void Start(){ }

	IEnumerator DelayedZALRIVIAStartForDebug(){
		yield return new WaitForSeconds(5);
		StartZALRIVIA();
	}

	public void clean(bool forCameraActivation){
		if (uirootZalrivia != null){
			uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = -1;
			uirootZalrivia.clean();
		}
	}

	public void closeZALRIVIAItem(){
		if (target != null && !string.IsNullOrEmpty(targetCallback))
			target.SendMessage(targetCallback,SendMessageOptions.DontRequireReceiver);
	}
	
	public void broadcastOpenList(){
		GameObject[] objs = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));  
        foreach (GameObject obj in objs) {
			obj.SendMessage("ZALRIVIAListOpen",SendMessageOptions.DontRequireReceiver);
        }  
	}

	public void broadcastCloseList(){
		GameObject[] objs = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));  
        foreach (GameObject obj in objs) {
			obj.SendMessage("ZALRIVIAListClose",SendMessageOptions.DontRequireReceiver);
        }  
	}
	
	/**
	 * Fonction commune à toutes les plateformes
	 * 
	 * Permet de charger l'api en début de session
	 * 
	 */
	public void StartZALRIVIA(){
		loadUrlParam(0,false); // Toujours ré-obtenir l'api, pour compter les lancements
		// Télécharge l'api		
		launchCountIncrement();
	
		return;
	}
	
	public void loadUIRoot(){
		uirootZalrivia = Instantiate(uiRootPrefab) as UIRootZALRIVIABase;
		DontDestroyOnLoad(uirootZalrivia);
		uirootZalrivia.name = typeof(UIRootZALRIVIABase).Name;
		uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = 100;
	}
	
	public void checkUIRoot(){
		if (uirootZalrivia == null)
			loadUIRoot();
		uirootZalrivia.CameraRoot.GetComponent<Camera>().depth = 100;
	}

	public void KillMeImFamous(){
		Destroy(this);
		Destroy(gameObject);
		instance = null;
	}
	
	/**
	 * Singleton
	 */
	public static zalrivia Instance
	{
		get{
			return instance;
		}
	}
	
	void Awake(){
		if(instance != null && instance != this){
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		instance=this;
		DontDestroyOnLoad(this);
	}
	
	public static bool isPackageNameInDevice(string pname){
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android){
			IntPtr clazz_unityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
			IntPtr field_currentActivity = AndroidJNI.GetStaticFieldID(clazz_unityPlayer, "currentActivity", "Landroid/app/Activity;");
			IntPtr obj_activity = AndroidJNI.GetStaticObjectField(clazz_unityPlayer, field_currentActivity);
			IntPtr clazz = AndroidJNI.FindClass("com/renrivan/mmusiaunity/Plugin");
			IntPtr methodID = AndroidJNI.GetStaticMethodID(clazz, "packages", "(Landroid/content/Context;Ljava/lang/String;)Z");
			jvalue[] vals = new jvalue[2];
			vals[0]=new jvalue();
            vals[1]=new jvalue();
			vals[0].l = obj_activity;
			vals[1].l = AndroidJNI.NewStringUTF(pname);
			return AndroidJNI.CallStaticBooleanMethod(clazz, methodID, vals);
		}
		#endif
		return false;
	}
	
	public static int getSDK()
	{
		if (Application.platform == RuntimePlatform.Android){
			return 15;
		}
		return 4;
	}
	public static string getAppPackageName(){
        if (string.IsNullOrEmpty(Instance.PackageName)){
            throw new System.Exception("NO PACKAGENAME SET IN ZALRIVIA UNITY MANAGER !!!");
        }
						return Instance.PackageName;
	}
	
	public static string getDeviceID()
	{
		return AndroidPlugin.Core.getUniqueID();
	}

	public static string getLanguage()
	{
		return Application.systemLanguage.Equals(SystemLanguage.French) ? "fr" : "en";
	}
	public int versionCode = 1;
	public int getAppVersionCode(){
		if (Application.platform == RuntimePlatform.Android){
			return 1;
		}
		return versionCode;
	}
	public static string getModelNumber(){return SystemInfo.deviceModel;}

	public static string getScreenSize(){return ""+Screen.width+"x"+Screen.height;}
	public static string getZALRIVIAVersion(){return "4";}


	public void loadUrlParam(int LatestNewsId, bool forceUpdate){
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("di",getDeviceID()); //device id

		wwwform.AddField("lng",getLanguage());  // 2 chars language
		wwwform.AddField("lid",""+(LatestNewsId));  // latest news id code
		wwwform.AddField("ver",""+(getAppVersionCode())); // app version code
		wwwform.AddField("pn",getAppPackageName()); // pname
		wwwform.AddField("pm",getModelNumber());
		wwwform.AddField("sw",getScreenSize());// screen size
		wwwform.AddField("sv",""+getSDK());	// api version running
		wwwform.AddField("mmver",getZALRIVIAVersion());
		if (forceUpdate){
			wwwform.AddField("gu","1");	// force new api to be pushed
		}
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept-Encoding","gzip");
		
		WWW www = new WWW( 
				apiUrl,
				wwwform.data,
		  		headers);
			StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
		if (www.error == null && www.isDone){
			string apiJsonResponse = null;
		
			if (www.responseHeaders.ContainsKey("CONTENT-ENCODING")) {
			    string encoding = www.responseHeaders["CONTENT-ENCODING"];
				if (encoding.Contains("gzip")) {
					apiJsonResponse = GZipStream.UncompressString(www.bytes);
			    }
			}
			if (apiJsonResponse == null){
				apiJsonResponse = www.text;
			}
			
			Dictionary<string,object> dict = MagmaJson.Deserialize(apiJsonResponse) as Dictionary<string,object>;
			loadResultJSONObject(dict);
			if (MMUSIAappOfDay != null)
				loadIcon( api.appodayIconUrl, MMUSIAappOfDay.GetComponent<UITexture>(),true); // force icon to be redownloaded

			ready = true;

			//test save cache
			if (File.Exists(Application.persistentDataPath + "/mmusiajsoncache"))
			    File.Delete(Application.persistentDataPath + "/mmusiajsoncache");	
			WorkAround.IO.File.WriteAllText(Application.persistentDataPath + "/mmusiajsoncache",apiJsonResponse);
			
		} else { // arg network offline
			if (trycount <= 2){ // auto retry
				trycount++;
				yield return new WaitForSeconds(1);
				loadUrlParam(0,false); // Toujours ré-obtenir l'api, pour compter les lancements
			} else { // auto retry limit
				// Use last local cached json response
				if (File.Exists(Application.persistentDataPath + "/mmusiajsoncache")){
					string apiJsonResponse = null;
			
					apiJsonResponse = WorkAround.IO.File.ReadAllText(Application.persistentDataPath + "/mmusiajsoncache");
					if (apiJsonResponse == null){
						apiJsonResponse = www.text;
					}
					
					Dictionary<string,object> dict = MagmaJson.Deserialize(apiJsonResponse) as Dictionary<string,object>;
					loadResultJSONObject(dict);
					if (MMUSIAappOfDay != null)
						loadIcon( api.appodayIconUrl, MMUSIAappOfDay.GetComponent<UITexture>(),true); // force icon to be redownloaded
					ready = true;
				}
			}
		}
	}
	
	
	public void AppOfDayIfAvailable(){
		if (api == null)
			return;
		
		if (string.IsNullOrEmpty(api.appodayUrl))
			return;
		
		if (MMUSIAappOfDay == null){
			ZALRIVIAAppOfDayBase test = (ZALRIVIAAppOfDayBase)ZALRIVIAAppOfDayBase.FindObjectOfType(typeof(ZALRIVIAAppOfDayBase));
			if (test != null){
				MMUSIAappOfDay = test;
			}
		}
		
		if (MMUSIAappOfDay != null)
			loadIcon( api.appodayIconUrl, MMUSIAappOfDay.GetComponent<UITexture>(),true);
	}

	private void loadResultJSONObject(Dictionary<string,object> js){
		api = new ApiBase();
		api.news = new List<ItemNews>();
		api.moregames = new List<ItemMoreGames>();
		api.promo = new List<Promo>();
		
		List<object> newslist = (js["news"]) as List<object>;
		for (int i=0;i<newslist.Count;++i){
			try {
				Dictionary<string,object> news = (newslist[i]) as Dictionary<string,object>;
				ItemNews item = new ItemNews();
				item.NewsID = int.Parse(news["NewsID"].ToString());
				item.NewsLanguage = news["NewsLanguage"].ToString();
				item.NewsTitle = news["NewsTitle"].ToString();
				item.NewsDesc = news["NewsDesc"].ToString();
				item.NewsDate = DateTime.Parse(news["NewsDate"].ToString());
				item.NewsUrlLink = news["NewsUrlLink"].ToString();
				item.NewsUrlMarket = news["NewsUrlMarket"].ToString();
				
				if (item.NewsUrlMarket.Contains("?"))
					item.NewsUrlMarket += "&-"+RefererComplement;
				else 
					item.NewsUrlMarket += "?-"+RefererComplement;
				
				
				item.imgUrl = news["NewsImgUrl"].ToString();
				api.news.Add(item);
			}catch(Exception ex){
				Debug.LogException(ex);
			}
		}
		
		List<object> morelist = (js["moregames"]) as List<object>;
		for (int i=0;i<morelist.Count;++i){
			try {
				Dictionary<string,object> more = (morelist[i]) as Dictionary<string,object>;
				ItemMoreGames item = new ItemMoreGames();
				item.title = more["title"].ToString();
				item.urlImg = more["urlImg"].ToString();
				item.urlMarket = more["urlMarket"].ToString();
				item.pname = more["pname"].ToString();
				item.free = int.Parse(more["free"].ToString());
				api.moregames.Add(item);
			}catch(Exception ex){
				Debug.LogException(ex);
			}
		}
		
		api.HasNewNews = int.Parse(js["HasNewNews"].ToString());
		api.HasNewUpdates = int.Parse(js["HasNewUpdates"].ToString());
		api.HasNewVersionAvailable = int.Parse(js["newVersionAvailable"].ToString());
		
		Promo p = new Promo();
		p.promoId = int.Parse(js["promoId"].ToString());
		p.promoTitle = js["promoTitle"].ToString();
		p.promoDesc = js["promoDesc"].ToString();
		p.promoUrl = js["promoUrl"].ToString();
		p.promoIconUrl = js["promoIconUrl"].ToString();
		p.promoPName = js["promoPName"].ToString();
		api.promo.Add(p);
		p = new Promo();
		p.promoId = int.Parse(js["promoId2"].ToString());
		p.promoTitle = js["promoTitle2"].ToString();
		p.promoDesc = js["promoDesc2"].ToString();
		p.promoUrl = js["promoUrl2"].ToString();
		p.promoIconUrl = js["promoIconUrl2"].ToString();
		p.promoPName = js["promoPName2"].ToString();
		api.promo.Add(p);
		p = new Promo();
		p.promoId = int.Parse(js["promoId3"].ToString());
		p.promoTitle = js["promoTitle3"].ToString();
		p.promoDesc = js["promoDesc3"].ToString();
		p.promoUrl = js["promoUrl3"].ToString();
		p.promoIconUrl = js["promoIconUrl3"].ToString();
		p.promoPName = js["promoPName3"].ToString();
		api.promo.Add(p);
		
		api.appodayId = int.Parse(js["appodayId"].ToString());
		api.appodayName = js["appodayName"].ToString();
		api.appodayUrl = js["appodayUrl"].ToString();
		api.appodayIconUrl = js["appodayIconUrl"].ToString();
		
		if (uirootZalrivia != null)
			uirootZalrivia.BroadcastMsgZALRIVIA("ZALRIVIA_JsonApiLoaded");
	}

	
	private void launchCountIncrement(){
		PlayerPrefs.SetInt("ZALRIVIA_launchCount",getlaunchCount()+1);
		PlayerPrefs.Save();
	}
	private int getlaunchCount(){
		return PlayerPrefs.GetInt("ZALRIVIA_launchCount",0);
	}
	private int getLatestPromoIDPref1(){
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref1");
	}
	private int getLatestPromoIDPref2(){
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref2");
	}
	private int getLatestPromoIDPref3(){
		return PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref3");
	}
	private void setLatestPromoIDPref1(int id){
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref1",id);
		PlayerPrefs.Save();
	}
	private void setLatestPromoIDPref2(int id){
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref2",id);
		PlayerPrefs.Save();
	}
	private void setLatestPromoIDPref3(int id){
		PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref3",id);
		PlayerPrefs.Save();
	}
	private void resetPromoCount(){
		PlayerPrefs.SetInt("ZALRIVIA_promoCount",0);
		PlayerPrefs.Save();
	}
	private void promoCountIncrement(){
		PlayerPrefs.SetInt("ZALRIVIA_promoCount",getPromoCount()+1);
		PlayerPrefs.Save();
	}
	private int getPromoCount(){
		return PlayerPrefs.GetInt("ZALRIVIA_promoCount");
	}
	public void resetALL(){
		setLatestPromoIDPref1(0);
		setLatestPromoIDPref2(0);
		setLatestPromoIDPref3(0);
		resetPromoCount();
		PlayerPrefs.SetInt("ZALRIVIA_launchCount",0);
		PlayerPrefs.Save();
	}
	
	public void loadIcon(string url, UITexture s){
		loadIcon(url,s,false);
	}
	public void loadIcon(string url, UITexture s, bool appOfDay){
		ZALRIVIAImgCacheManager.Instance.getImage(url,s,appOfDay);
	}

	
	public void showNews(){
		if (api == null)
			return;
		
		if (newsLoaded)
			return;
		
		newsLoaded = true;
		
		checkUIRoot();
		uirootZalrivia.DisplayNews();
	}
	
	[HideInInspector]
	public bool moreGamesLoaded = false;
	public void showMoreGames(){
		if (api == null)
			return;
		
		if (moreGamesLoaded)
			return;
		
		moreGamesLoaded = true;
		
		checkUIRoot();
		uirootZalrivia.DisplayMoreGames();
	}

	int promo_id;
	string promo_url;
	string promo_pName = "";
	public PromoInfo promoInfo;
	
	public void notifPromoDialogThread(int id){
		id--;
		promoInfo = new PromoInfo();
		promoInfo.title = api.promo[id].promoTitle;
		promoInfo.description = api.promo[id].promoDesc;
		promoInfo.iconUrl = api.promo[id].promoIconUrl;
		promo_pName = api.promo[id].promoPName;
		promo_pName += "";
		promo_id = api.promo[id].promoId;
		promo_url = api.promo[id].promoUrl;
		StartCoroutine(showNotifLate());
	}
	
	IEnumerator showNotifLate(){
		yield return new WaitForSeconds(0.1f);
		checkUIRoot();
		uirootZalrivia.DisplayPromoDialog();
	}
	
	void Update () {
		
		if (this.reset_prefs){
			reset_prefs = false;
			resetALL();
		}
		
		if (ready){
			ready = false;
			// Fetch data from api and update notify bar

			if (notifAllowed && getlaunchCount() > 1){
				bool ok = false;
				// promotion #1
				if(api.promo[0].promoId > 0 && api.promo[0].promoId != getLatestPromoIDPref1()){
					if (isPackageNameInDevice(api.promo[0].promoPName)) {
						resetPromoCount();
						ok = false;
						setLatestPromoIDPref1(api.promo[0].promoId);
					} else {
						resetPromoCount();
						ok = true;
						notifPromoDialogThread(1);	
						setLatestPromoIDPref1(api.promo[0].promoId);				
						setLatestPromoIDPref2(0);
						setLatestPromoIDPref3(0);
					}
				}
				
				//promotion #2
				if (api.promo[1].promoId > 0 && !ok && (getPromoCount() % 3) == 0){					
					if(api.promo[1].promoId != getLatestPromoIDPref2()){
						if (isPackageNameInDevice(api.promo[1].promoPName)) {
							resetPromoCount();
							ok = false;
							setLatestPromoIDPref2(api.promo[1].promoId);
						} else {
							resetPromoCount();
							ok = true;
							notifPromoDialogThread(2);						
							setLatestPromoIDPref2(api.promo[1].promoId);
						}
					}
				}
				
				//promotion #3
				if (api.promo[2].promoId > 0 && !ok && (getPromoCount() % 3) == 0){
					if(api.promo[2].promoId != getLatestPromoIDPref3()){
						if (isPackageNameInDevice(api.promo[2].promoPName)) {
							resetPromoCount();
							ok = false;
							setLatestPromoIDPref3(api.promo[2].promoId);
						} else {
							resetPromoCount();
							ok = true;
							notifPromoDialogThread(3);						
							setLatestPromoIDPref3(api.promo[2].promoId);
						}
					}
				}
				
				promoCountIncrement();
			}
		}
	}
	
	
	
	IEnumerator ignoreResponse(WWW www){
		yield return  www;
	}
	
	public void DialogDownload(){
		Application.OpenURL(promo_url);

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("di",getDeviceID()); //device id
		wwwform.AddField("prid",promo_id);
		wwwform.AddField("pn",getAppPackageName());
		wwwform.AddField("a","clickpromo");
		wwwform.AddField("dlg","1");
		
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept-Encoding","gzip, deflate");
		
		WWW www = new WWW( 
				apiUrl,
				wwwform.data,
		  		headers);
		StartCoroutine(ignoreResponse(www));
	}
	

	public void moreGamesDownload(ZALRIVIAMoreGameItem ns){

		Application.OpenURL(ns.url);

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("di",getDeviceID()); //device id
		wwwform.AddField("pn",getAppPackageName());
		wwwform.AddField("pn2",ns.pname);
		wwwform.AddField("a","moregame");
		
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept-Encoding","gzip, deflate");
		
		WWW www = new WWW( 
				apiUrl,
				wwwform.data,
		  		headers);
		StartCoroutine(ignoreResponse(www));
	}

	public void newsDownload(ZALRIVIANewsItem ns){
		string url = ns.url;
		int id = ns.id;
		Application.OpenURL(url);

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("di",getDeviceID()); //device id
		wwwform.AddField("nid",id);
		wwwform.AddField("a","click");
		
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept-Encoding","gzip, deflate");
		
		WWW www = new WWW( 
				apiUrl,
				wwwform.data,
		  		headers);
		StartCoroutine(ignoreResponse(www));
	}
	

	public void onClickAppofDay(){
		string url = api.appodayUrl;
		if (string.IsNullOrEmpty(url))
			return;
		
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("di",getDeviceID()); //device id
		wwwform.AddField("aodid",api.appodayId);
		wwwform.AddField("pn",getAppPackageName());
		wwwform.AddField("a","appoday");
		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Accept-Encoding","gzip, deflate");
		WWW www = new WWW( 
				apiUrl,
				wwwform.data,
		  		headers);
		StartCoroutine(ignoreResponse(www));
		Application.OpenURL(url);
	}



}
