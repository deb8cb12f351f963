/*
 * Intro screen that fetches a list of promoted apps from a remote API, builds a scrolling button
 * list from it and meanwhile loads the next scene in the background. Start fires the API request
 * through loadUrlParam and, in parallel, loadCoroutine, which loads scene index 2 with activation
 * held back. WaitForRequest reads a 15-minute disk cache or the HTTP response, parses it into
 * apiPreHome via loadJsonInApiObj and calls jsonReady to spawn one button per item. The scene
 * activates only when loadNextScene runs, from the back key or another caller, while preHomeClick
 * reports a chosen item to the same API without waiting on the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using Nix.Text.Json;
using Nix.Text;

public class MagmaIntroScreen : MonoBehaviour
{
		/// <summary>
		/// Serializable so the parsed list shows in the inspector as apiPreHome; each item holds
		/// the five string fields the API must supply.
		/// </summary>
		[System.Serializable]
		public class preHome
		{
				public List<preHomeItem> items = new List<preHomeItem> ();

				[System.Serializable]
				public class preHomeItem
				{
						public string appid = "0";
						public string name = string.Empty;
						public string pname = string.Empty;
						public string url = string.Empty;
						public string iconurl = string.Empty;
				}
		}

		[SerializeField]
		public
		preHome apiPreHome = new preHome ();

		[Header("Settings")]
		public string PackageName;
		[Header("Touch and i break your legs")]
		public GameObject prefabButtonForList;
		public UIWrapContent wrapContent;
		public UIScrollView uiScrollView;
		public UISlider uiSlider;
		public UILabel labelProgress;

		/// <summary>
		/// Set by preHomeClick and read by loadNextScene to choose which tracking event is sent.
		/// </summary>
		private bool clickedGameItem = false;
	
		private static MagmaIntroScreen instance = null;

		public static MagmaIntroScreen Instance {
				get {
						return instance;
				}
		}
	
		void Awake ()
		{ 
				// The first instance stays the singleton; a later copy destroys itself and its
				// GameObject and returns before overwriting instance, so Instance keeps pointing
				// at the first one.
				if (instance != null && instance != this) {
						Destroy (this);
						Destroy (this.gameObject);  
						Debug.Log ("Destroy MainManager instance !");
						return;
				}
				instance = this;
		}
	
		// Use this for initialization
		void Start ()
		{
				apiUrl = "https://api.prehome.example/api/mmusiaph.ashx";
				// This only logs; getAppPackageName throws just for null or empty, so "0" and
				// "NOTSET" are still sent as pn.
				if (PackageName == "0" || PackageName == "NOTSET" || PackageName == string.Empty) {
						Debug.LogError ("PACKAGENAME NOT SET IN INTROSCREEN !!!");
				}

				StartZALRIVIA ();

				// Runs alongside the API request; it assigns async before its first yield, which
				// loadNextScene depends on.
				StartCoroutine (loadCoroutine ());

				PluginScript.Instance.track ("IntroScreen/");

		}

		/// <summary>
		/// Static, so every instance shares it; assigned in Start and read by both loadUrlParam and
		/// preHomeClick.
		/// </summary>
		public static string apiUrl;
		/// <summary>
		/// Counts failed requests; WaitForRequest retries while it is 2 or less, giving up to four
		/// attempts in all before it falls back to the cache.
		/// </summary>
		private int trycount = 0;
		private bool jsonIsLoaded = false;

		AsyncOperation async;
		private bool AsyncSceneReady;

		public void loadNextScene ()
		{
				// Needs loadCoroutine to have assigned async first; releasing activation lets the
				// load held at 0.9 progress finish and switch scenes.
				async.allowSceneActivation = true;
				if (clickedGameItem) {
						PluginScript.Instance.track ("IntroScreen/PlayButton/ClickedItem");
				} else {
						PluginScript.Instance.track ("IntroScreen/PlayButton/NOTClickedItem");
				}
		}
		
		public void StartZALRIVIA ()
		{
				loadUrlParam ();
		}



		public void loadUrlParam ()
		{
				// Posts the device id, a language code (fr on French systems, en for every other
				// language), the package name and the platform; WaitForRequest decides whether the
				// response is used.
				WWWForm form = new WWWForm ();
	
				// INPUTS
				form.AddField ("di", AndroidPlugin.Core.getUniqueID ());
				form.AddField ("lng", (SystemLanguage.French.Equals (Application.systemLanguage)) ? "fr" : "en");
				form.AddField ("pn", getAppPackageName ());
				form.AddField ("os", getPlatformString ());

				Dictionary<string, string> headers = new Dictionary<string, string> ();
				Debug.Log ("loading url : " + apiUrl);
				headers.Add ("Accept-Encoding", "gzip");

				WWW www = new WWW (apiUrl, form.data, headers);
		
				StartCoroutine (WaitForRequest (www));
		}
	
		IEnumerator WaitForRequest (WWW www)
		{

				// A cache file written under 15 minutes ago wins, e.g. one written 14 minutes ago
				// is used and one written 16 minutes ago is not; the request built by loadUrlParam
				// is then left unread.
				if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache")) {
						if (File.GetLastWriteTime (Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes (15) > System.DateTime.Now) {
								Debug.Log ("Recup du json dans le cache !");
								Debug.Log (File.GetLastWriteTime (Application.persistentDataPath + "/mmusiaprehomejsoncache"));
								Debug.Log (File.GetLastWriteTime (Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes (15));
								Debug.Log (System.DateTime.Now);
								loadJsonInApiObj (WorkAround.IO.File.ReadAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache"));
								
								jsonReady ();
						
								yield break;
						}
				}

				yield return www;
		
				// check for errors
				if (string.IsNullOrEmpty (www.error) && www.isDone) {
						string str = null;
						// The body is gunzipped only when the server reports gzip in
						// Content-Encoding; otherwise the plain text is used.
						if (www.responseHeaders.ContainsKey ("CONTENT-ENCODING")) {
								string encoding = www.responseHeaders ["CONTENT-ENCODING"];
								if (encoding.Contains ("gzip")) {
										Debug.Log (www.text);
										str = Ionic.Zlib.GZipStream.UncompressString (www.bytes);
								}
						}

						if (str == null)
								str = www.text;

						Debug.Log (str);
						loadJsonInApiObj (str);

						// Replacing the cache with the fresh body lets a start within the next 15
						// minutes skip the network.
						if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache"))
								File.Delete (Application.persistentDataPath + "/mmusiaprehomejsoncache");

						WorkAround.IO.File.WriteAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache", str);

						jsonReady ();
				} else {
						Debug.LogError (www.error);
						// Each retry calls loadUrlParam after half a second, which builds a new
						// request and a new WaitForRequest, so the cache check runs again as well.
						if (trycount <= 2) {
								trycount++;
								yield return new WaitForSeconds (0.5f);
								loadUrlParam ();
						} else {
								// Once retries are spent, a cache file of any age is used; with no
								// file, jsonReady never runs and the list stays empty.
								if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache")) {
										string str = null;
										str = WorkAround.IO.File.ReadAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache");
										if (str == null)
												str = www.text;
										loadJsonInApiObj (str);
										jsonReady ();
								}
						}
				}
		}

		public void loadJsonInApiObj (string str)
		{
				// Expects a root object whose OK is "1" and which has an items array; anything
				// else leaves the list unchanged. Items lacking any of the five keys are skipped,
				// and valid ones are appended without clearing earlier entries.
				Dictionary<string,object> root = MagmaJson.Deserialize (str) as Dictionary<string,object>;

				if (root != null) {
						if (root.ContainsKey ("OK") && root.ContainsKey ("items")) {
								if (root ["OK"].ToString () == "1") {
										Debug.Log ("OK");
										Debug.Log (((List<object>)root ["items"]).Count);
										List<object> items = (List<object>)root ["items"];
										foreach (var item in items) {
												Dictionary<string,object> itemData = item as Dictionary<string,object>;
												if (itemData.ContainsKey ("appid") && itemData.ContainsKey ("name") && itemData.ContainsKey ("pname") && itemData.ContainsKey ("url") && itemData.ContainsKey ("iconurl")) {
														preHome.preHomeItem newItem = new preHome.preHomeItem ();
														newItem.appid = itemData ["appid"].ToString ();
														newItem.name = itemData ["name"].ToString ();
														newItem.pname = itemData ["pname"].ToString ();
														newItem.url = itemData ["url"].ToString ();
														newItem.iconurl = itemData ["iconurl"].ToString ();
														apiPreHome.items.Add (newItem);
												}
														

										}
								}
						}

				}
		}
	
		public string getPlatformString ()
		{
				// ZALRIVIA DEV 
				return "android";
		}
	
		public string getAppPackageName ()
		{
				// Reads through the static Instance, so the singleton's PackageName is used rather
				// than this object's.
				if (string.IsNullOrEmpty (Instance.PackageName)) {
						throw new UnityException ("NO PACKAGENAME SET IN ZALRIVIA PREHOME UNITY MANAGER !!!");
				}
				return Instance.PackageName;
		}

		void Update ()
		{
				if (jsonIsLoaded) {
						// Once the list is built, the scroll view drifts left at 10 units per
						// second, scaled by frame time.
						uiScrollView.MoveRelative (new Vector3 (-10 * Time.deltaTime, 0, 0));
				}
				// Load next scene if back button is touched.
				if (Input.GetKeyDown (KeyCode.Escape)) {
						loadNextScene ();
				}
		}

		public void preHomeClick (preHome.preHomeItem ns)
		{
				clickedGameItem = true;
				// Sends action cph with the clicked item's pname as pn2, alongside the same fields
				// as loadUrlParam; ignoreResponse only logs the outcome.
				WWWForm form = new WWWForm ();

				// INPUTS
				form.AddField ("di", AndroidPlugin.Core.getUniqueID ());
				form.AddField ("a", "cph");
				form.AddField ("lng", (SystemLanguage.French.Equals (Application.systemLanguage)) ? "fr" : "en");
				form.AddField ("pn", getAppPackageName ());
				form.AddField ("pn2", ns.pname);
				form.AddField ("os", getPlatformString ());

				Dictionary<string, string> headers = new Dictionary<string, string> ();
				headers.Add ("Accept-Encoding", "gzip, deflate");

				WWW www = new WWW (apiUrl, form.data, headers);
				StartCoroutine (ignoreResponse (www));

				PluginScript.Instance.track ("IntroScreen/Click/" + ns.pname);
		}

		IEnumerator ignoreResponse (WWW www)
		{
				yield return www;
				yield return www;
				// check for errors
				if (string.IsNullOrEmpty (www.error) && www.isDone) {
						Debug.Log ("Click PreHome OK !");
				} else {
						Debug.LogError ("Click PreHome ERROR !!! : " + www.error);
				}
		}

		private void jsonReady ()
		{
				Debug.Log ("Received !");

		
				for (int i = 0; i < apiPreHome.items.Count; i++) {
						// One child per parsed item; the index-based name from int2String0000 is
						// what SortAlphabetically orders the children by.
						var go = NGUITools.AddChild (wrapContent.gameObject, prefabButtonForList);
						go.GetComponent<IntroScreenButton> ().cleanImageAndLabelInList ();
						// The cleared button gets the item's name in its pname field and a
						// reference to the item itself.
						go.GetComponent<IntroScreenButton> ().pname = apiPreHome.items [i].name;
						go.GetComponent<IntroScreenButton> ().itemFromApi = apiPreHome.items [i];

			

						go.name = Nix.Text.Utils.int2String0000 (i) + "button";
						// Each icon request is started through getAppIcon after a 0.01 s wait.
						StartCoroutine (getAppIcon (0.01f, go, apiPreHome.items [i].iconurl, apiPreHome.items [i].name, apiPreHome.items [i].url));
				}
				wrapContent.SortAlphabetically ();
				
				// Repositions the sorted children; jsonIsLoaded is set last so Update starts
				// scrolling only after layout.
				wrapContent.WrapContent ();

				jsonIsLoaded = true;
		}

		IEnumerator getAppIcon (float waitTime, GameObject go, string url, string appName, string urlMarket)
		{

				yield return new WaitForSeconds (waitTime);

				IntroScreenImageCacheManager.Instance.getImageCache (go.GetComponent<IntroScreenButton> (), url, // banner url
						                                                null, // icon url
						                                                string.Empty, // icon 512 Url
						                                                appName, 
						                                                urlMarket);
			
		}


		private IEnumerator loadCoroutine ()
		{
				// The Application loads the Scene in the background as the current Scene runs.
				// This is particularly good for creating loading screens.
				Debug.Log ("Loading starts");
				async = Application.LoadLevelAsync (2);
				//Don't let the Scene activate until you allow it to
				async.allowSceneActivation = false;
				async.priority = 0;
				//When the load is still in progress, output the Text and progress bar
				while (!async.isDone) {
						Debug.Log ("Loading Progress : " + async.progress);
						// With activation held back, progress stops at 0.9 and isDone stays false,
						// so this branch repeats: it sets AsyncSceneReady, waits 3 seconds and
						// shows 100% until loadNextScene releases the scene.
						if (async.progress == 0.9f) {
								Debug.Log ("Loading done - ACTIVATE SCENE");
								AsyncSceneReady = true;
								yield return new WaitForSeconds (3);
								uiSlider.value = 1;
								labelProgress.text = "100%";
						} else {
								uiSlider.value = async.progress;
								// The slider shows raw progress, which tops out at 0.9 here, while
								// the label shows getPercent of it rounded to no decimals.
								labelProgress.text = String.Format ("{0:0}", Nix.Maths.Utils.getPercent (1, async.progress, 0))+"%";
						}
						yield return 0;
				}
		}


}
