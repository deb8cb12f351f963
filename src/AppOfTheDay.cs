/*
 * Shows a promoted app as a clickable texture. On start it asks the native plugin for
 * app-of-the-day data. When AppOfTheDayReady gets a '§'-separated reply, it downloads the icon and
 * stores the click target. getIcon holds a second path that picks an entry by weight from a cached
 * or bundled list, skips the running app, and refreshes that cache from the web. Both paths share
 * the getTryCount counter.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System.Diagnostics;

public class AppOfTheDay : MonoBehaviour {

	public List<AppOfTheDayItem> lstIOS;
	public AppOfTheDayItem currentAppOfDayIos;
    public UITexture spriteButton;

	private string url = string.Empty;
	private string url2click = string.Empty;
	private string idAppOfDay = string.Empty;
	public bool succesLoad = false;

	public GameObject target;
	public string callback;

	static AppOfTheDay instance = null;

	public static AppOfTheDay Instance {
		get { return instance;}
	}

	void Start() {
		if (!gameObject) {
			return;
		}
        UnityEngine.Debug.Log("Appofday start... "+gameObject.name);
		AppOfTheDayReady("NOAPPOFDAY");
	}

	/// <summary>
	/// Also the entry point for the "NOAPPOFDAY" retry, and it sets Instance on every call. Of the
	/// four '§' parts the first is ignored; the rest are icon URL, app id and click URL.
	/// </summary>
	public void AppOfTheDayReady(string AppOfDayParams ) {
		instance = this;
        UnityEngine.Debug.Log("params : " + AppOfDayParams);
		if (AppOfDayParams == "NOAPPOFDAY") {
			StartCoroutine (askAppOfDayAgain ());
			return;
		}
		string[] split = AppOfDayParams.Split("§".ToCharArray());

		for(int cpt=0;cpt<split.Length;cpt++)
            UnityEngine.Debug.Log( "param "+cpt+" = "+split[cpt]);

		if( split.Length ==4 ){
            UnityEngine.Debug.Log("Load Icon URL : " + split[1]);
			url = split[1];
			idAppOfDay = split[2];
            url2click = split[3];
            StartCoroutine(loadAppOfTheDayIcon(url)); 
            gameObject.SetActiveRecursively( true );
		}else{
            UnityEngine.Debug.Log("APPOFTHEDAY MISSING PARAMS !!! : " + split.Length);
		}
	}
    int getTryCount = 0;
	/// <summary>
	/// Waits one second, then asks the plugin again. Past 20 counted tries it resets the counter
	/// and stops without asking.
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
	/// Works at most twice per counter reset; the second call lets a bad cache file fall back to
	/// the bundled list.
	/// </summary>
	void getIcon(bool forceLocal) {
		getTryCount++;
		if (getTryCount > 2) return;
		if (succesLoad) {
			return;
		}
		// A second copy takes the first one's texture and removes its own component.
		if (instance != null && instance != this) {
            spriteButton.mainTexture = instance.spriteButton.mainTexture;
			Destroy(this);
			return;
		}
		instance=this;
		DontDestroyOnLoad(this);
		lstIOS=new List<AppOfTheDayItem>();
		// The downloaded list is used over the bundled resource unless forceLocal is set. A file
		// with fewer than three lines, or with no valid entries, is deleted and the bundled list
		// is used instead.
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
        // The running app is never a candidate.
        lstIOS = lstIOS.FindAll( x => x.PackageName != currentPackage );

		// Cumulative ranges: weights 3 and 5 give [0,3] and [3,8], total 8. The draw runs 1 to 8:
		// 1 to 3 picks the first item (a shared bound goes to the earlier item) and 4 to 8 the
		// second.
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
            // Fallback when weights total 0 or no range matched; an empty list leaves no icon.
            if (lstIOS.Count == 0) return;
            currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0, lstIOS.Count)];
        }
        StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
        // Refreshes the cached list for the next call; the current pick is unaffected.
        StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}

    void OnEnable() { 
        if (currentAppOfDayIos!=null) {
            return;
        }
        getTryCount = 0;
        AppOfTheDayReady("NOAPPOFDAY");
	}

	public void OnClick() {
		// Skips empty links and the literal text "null".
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
			// Only a successful download overwrites the cache file.
			File.WriteAllText(Application.persistentDataPath + "/appofdayios", txt);
		}
	}

	IEnumerator loadAppOfTheDayIcon( string url ){
        WWW www = new WWW(url);    
        yield return www;     
        // A failed icon download hides the whole object.
        if(www.error == null)      {     
			spriteButton.mainTexture=www.texture;     
			if(target!=null && !string.IsNullOrEmpty(callback) ) {
				target.SendMessage(callback,SendMessageOptions.DontRequireReceiver);
			}
        }else{  
            gameObject.SetActiveRecursively( false );
        }
	}

    public class AppOfTheDayItem {
        public string Icon;
        public string PackageName;
        public string AppName;
        public string AppStoreID;
        public int Weight;
        public int WeightStart;
        public int WeightEnd;
        /// <summary>
        /// Icon comes first here, unlike its fourth place in a list line.
        /// </summary>
        public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weigth) {
            Icon=icon;
            PackageName=packageName;
            AppName=appName;
            AppStoreID=appStoreID;
            Weight=weigth;
        }
    }
}
