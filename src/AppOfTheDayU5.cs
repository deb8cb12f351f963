/*
 * Manages one persistent app-of-the-day promotion and hands its icon to listeners instead of
 * drawing it. Instance finds or creates the manager, and AppOfTheDayReady takes the plugin's
 * '§'-separated reply. loadAppOfTheDayIcon fetches the icon through a file cache and raises
 * onloaded. Displays register with addOnLoaded and call Clicked, which logs the click and opens
 * the link. getIcon keeps the weighted pick from a cached or bundled list and shares getTryCount
 * with the plugin retry loop.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Diagnostics;

public class AppOfTheDayU5 : MonoBehaviour {

	public List<AppOfTheDayItem> lstIOS;
	public AppOfTheDayItem currentAppOfDayIos;
    private Texture texture;

	private string url = string.Empty;
	private string url2click = string.Empty;
	private string idAppOfDay = string.Empty;
	public bool succesLoad = false;
	static AppOfTheDayU5 instance = null;
	public static AppOfTheDayU5 Instance {
		get { 
			// Prefers a manager on a root object; if there are several, the last one found is
			// kept.
			if(instance == null) {
                AppOfTheDayU5[] managers = FindObjectsOfType<AppOfTheDayU5>();
                foreach (AppOfTheDayU5 manager in managers) {
                    if (manager.transform.parent == null) {
                        instance = manager;
                    }
                }
			}
			// Creates a manager when none exists, so Instance never returns null.
			if(instance == null) {
				GameObject g = new GameObject();
				instance = g.AddComponent<AppOfTheDayU5>();
				g.name = "App Of Day Manager";
			}
			// Runs on every access, so the returned instance survives scene loads.
			DontDestroyOnLoad(instance);
			return instance;
		}
	}

    /// <summary>
    /// Starts with an empty handler so the icon loader can raise it without a null check.
    /// </summary>
    public event Action<Texture> onloaded = (t) => { };

    /// <summary>
    /// A late subscriber gets the current texture at once, so it does not matter whether it
    /// registers before or after the download.
    /// </summary>
    public void addOnLoaded(Action<Texture> on) {
        onloaded += on;
        if (texture) on(texture);
    }

	public GameObject target;
	public string callback;

	void Start() {
        // Copies other than the one Instance settles on remove themselves.
        if (Instance != this) {
            Destroy(this);
            return;
        }
		if (!gameObject) {
			return;
		}

		AppOfTheDayReady("NOAPPOFDAY");
	}

	public void AppOfTheDayReady(string AppOfDayParams ) {
		if (AppOfDayParams == "NOAPPOFDAY") {
			StartCoroutine (askAppOfDayAgain ());
			return;
		}
		// After the first part come icon URL, app id and click URL; any other part count is
		// ignored.
		string[] split = AppOfDayParams.Split("§".ToCharArray());

		if( split.Length ==4 ){
			url = split[1];
			idAppOfDay = split[2];
			url2click = split[3];
			StartCoroutine(loadAppOfTheDayIcon(url)); 
		}else{
		}
	}
	int getTryCount = 0;
	/// <summary>
	/// Asks the plugin once per call after a one second wait. After more than 20 counted tries the
	/// counter resets and no request is made.
	/// </summary>
	IEnumerator askAppOfDayAgain() { 
		yield return new WaitForSeconds(1.0f); 
		getTryCount++;
		if(getTryCount>20) { 
			getTryCount=0;
			yield break;
		} 
		AndroidPlugin.Zalrivia.sendAppOfTheDay(); 
	}

	/// <summary>
	/// Works at most twice per counter reset, so a bad cache file can fall back to the bundled list
	/// once.
	/// </summary>
	void getIcon(bool forceLocal) {
		getTryCount++;
		if (getTryCount > 2) return;
		if (succesLoad) {
			return;
		}
		lstIOS=new List<AppOfTheDayItem>();
		if( File.Exists(Application.persistentDataPath+"/appofdayios") && !forceLocal ){
            string lineFile = File.ReadAllText(Application.persistentDataPath+"/appofdayios");
            string[] split = lineFile.Split("\n".ToCharArray());
			if(split.Length<3) {
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			} 
            for (int cpt = 0; cpt < split.Length; cpt++) {
                if (split[cpt] != string.Empty) {
					string[] spl = split[cpt].Split(";".ToCharArray());
					// Line format is package;name;store id;icon;weight. A line with a non-numeric
					// weight is skipped.
					if(spl.Length==5 && int.TryParse(spl[4], out int weight))
						lstIOS.Add ( new AppOfTheDayItem(spl[3],spl[0],spl[1],spl[2], weight ) );
				}	
            }
			if(lstIOS.Count==0) {
				File.Delete(Application.persistentDataPath+"/appofdayios");
				getIcon(true);
				return;
			} 
		} else {
			TextAsset asset = (TextAsset)Resources.Load( "appofdayios", typeof( TextAsset ) );  
			string[] split = asset.text.Split("\n".ToCharArray());
			for(int cpt=0;cpt<split.Length;cpt++) {
				if(split [cpt] != string.Empty) {
					string[] spl = split[cpt].Split(";".ToCharArray());
					if(spl.Length==5)
						lstIOS.Add ( new AppOfTheDayItem(spl[3],spl[0],spl[1],spl[2],int.Parse(spl[4]) ) );
				}	
			}
		}

        string currentPackage = PluginScript.Instance.getPName();
        // Drops the running app from the candidates.
        lstIOS = lstIOS.FindAll( x => x.PackageName != currentPackage );

		// Same cumulative weighting: weights 2 and 6 give [0,2] and [2,8]. A draw of 2 picks the
		// first item and a draw of 3 the second.
		int totalweigth=0;
		for(int cpt=0;cpt<lstIOS.Count;cpt++) {
			lstIOS[cpt].WeightStart=totalweigth;
			totalweigth+=lstIOS[cpt].Weight;
			lstIOS[cpt].WeightEnd=totalweigth;
		}
		int randomindice=UnityEngine.Random.Range(0,totalweigth)+1;
		for(int cpt=0;cpt<lstIOS.Count;cpt++) {
			if( lstIOS[cpt].WeightStart <= randomindice && lstIOS[cpt].WeightEnd >= randomindice ){
				currentAppOfDayIos=lstIOS[cpt];
				break;
			}
		}
        if (currentAppOfDayIos == null) { 
            UnityEngine.Debug.LogWarning("App Of The Day Empty with Weight Method !");
            // An empty list after filtering leaves no icon.
            if (lstIOS.Count == 0) return;
            currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0, lstIOS.Count)];
        }
        UnityEngine.Debug.Log("currentAppOfDayIos="+currentAppOfDayIos.AppName);
        StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
        StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}

    void OnEnable() {
        if (currentAppOfDayIos != null) {   
            return;
        }
        getTryCount = 0;
        AppOfTheDayReady("NOAPPOFDAY");
    }

	public void Clicked() {
		if(url2click != string.Empty && url2click != "null" ) {
			AndroidPlugin.Zalrivia.logAppOfDayClick(idAppOfDay);
            UnityEngine.Application.OpenURL(url2click);
		}
	}
			
	IEnumerator loadAppListFromWeb() {
		WWW www = new WWW( "http://api.promo-catalog.example/ios/appofdayios.txt");    
        yield return www;     
		if(www.error == null) {
			string txt = www.text;
			File.WriteAllText(Application.persistentDataPath + "/appofdayios", txt);
		}
	}

	IEnumerator loadAppOfTheDayIcon( string url ){
        // Icons are cached under imgcache, with the hashed URL as file name.
        string path = Application.persistentDataPath + "/imgcache/";
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        path += Utils.ToHash(url);
        if (File.Exists(path)) {
            byte[] bytes = File.ReadAllBytes(path);
            // LoadImage replaces the 2x2 starting size with the image's own size.
            Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            t.LoadImage(bytes);
            // Listeners are told before texture is stored. The callback message is sent only after
            // a download, not on a cache hit.
            onloaded(t);
            texture = t;
        } else {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null && www.texture != null) {
                // Stores the raw bytes so later loads come from disk.
                File.WriteAllBytes(path, www.bytes);
                onloaded(www.texture);
                texture = www.texture;
                if (target != null && !string.IsNullOrEmpty(callback)) {
                    target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
	}
}

/// <summary>
/// Item type used by the manager above; AppOfTheDay uses its own nested copy. WeightStart and
/// WeightEnd hold the cumulative range set during the weighted pick.
/// </summary>
public class AppOfTheDayItem {
    public string Icon;
    public string PackageName;
    public string AppName;
    public string AppStoreID;
    public int Weight;
    public int WeightStart;
    public int WeightEnd;
    public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weigth) {
        Icon = icon;
        PackageName = packageName;
        AppName = appName;
        AppStoreID = appStoreID;
        Weight = weigth;
    }
}
