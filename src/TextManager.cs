/*
 * Loads translation tables from Resources for the device language and for English, and answers
 * lookups from them. A lookup tries the device language, then English, then returns the key
 * itself. find chooses files in tiers by language, then by Chinese variant, and the tables load on
 * the first lookup. Scene singleton, kept across scene loads when it has no parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class TextManager : MonoBehaviour {

	public bool NixMode;

	[System.NonSerializedAttribute]
	TextParser[] parser;
	[System.NonSerializedAttribute]
	TextParser[] defaultParser;
	[System.NonSerializedAttribute]
	bool initialized = false;

	public SystemLanguage testSystemLanguage;
	public string testCountryCode;
	public SystemLanguage systemLanguage{
		get{ 
			return Application.systemLanguage;
		}
	}

	public string countryCode{
		get{ 
			return PluginScript.Instance.getCountryCode();
		}
	}

	[Serializable]
	public class ConfigTranslationFile{
		public string path;
		public SystemLanguage language;
		public bool filtred = false;
		public string extentionAndroid;
		public string extentionIOS;
		public bool default_ = false;
		public bool isBase = false;
	}

	public List<ConfigTranslationFile> files;

	/// <summary>
	/// Each tier runs only if the one before found nothing. First come filtered files whose
	/// platform extension equals the country code; Android and the Windows editor compare
	/// extentionAndroid, iPhone compares extentionIOS. Then come unfiltered files, then filtered
	/// files marked default_. Last, Simplified or Traditional Chinese retries as Chinese, and
	/// Chinese tries Traditional, then Simplified. Passing false stops further switching.
	/// </summary>
	public TextParser[] find(SystemLanguage l, bool chineseswitch = true){
		string country = countryCode;
		TextParser[] results = files.FindAll (x => 
	   		(x.language == l && x.filtred && ( 
				 (Application.platform == RuntimePlatform.Android && (x.extentionAndroid == country)) ||
				 (Application.platform == RuntimePlatform.WindowsEditor && (x.extentionAndroid == country)) ||
				 (Application.platform == RuntimePlatform.IPhonePlayer && (x.extentionIOS == country)))))
						  .Select(x => load(x.path, x.isBase))
						  .ToArray();
		if(results.Length == 0){
			results = files.FindAll (x => x.language == l && !x.filtred)
				.Select(x => load(x.path, x.isBase))
				.ToArray();
			
			if(results.Length == 0){
				results = files.FindAll (x => x.language == l && x.filtred && x.default_)
					.Select(x => load(x.path, x.isBase))
					.ToArray();

				if(results.Length == 0 && chineseswitch && ((l == SystemLanguage.ChineseSimplified || l == SystemLanguage.ChineseTraditional) && results.Length == 0)){
					return find(SystemLanguage.Chinese, false);
				}else if(results.Length == 0 && chineseswitch && l == SystemLanguage.Chinese){
					TextParser[] chinese = find(SystemLanguage.ChineseTraditional, false);
					if(chinese.Length == 0)
						return find (SystemLanguage.ChineseSimplified, false);
					return find (SystemLanguage.ChineseTraditional, false);
				}
				return results;
			}
			return results;
		}
		return results;
	}

	public void init(){
		defaultParser = find (SystemLanguage.English);
		parser = find (systemLanguage);
		initialized = true;
	}

	public static string removeExtention(string s){
		// Everything from the last dot on is dropped, so "lang/fr.po" loads "lang/fr"; a path
		// without a dot throws ArgumentOutOfRangeException.
		return s.Substring(0, s.LastIndexOf("."));
	}

	public static string loadString(string path){
		TextAsset asset = Resources.Load(removeExtention(path), typeof(TextAsset)) as TextAsset;
		return asset == null ? null : asset.text;
	}

	/// <summary>
	/// Returns null when no TextAsset exists at the path, which is why every lookup loop skips null
	/// entries.
	/// </summary>
	public static TextParser load(string path, bool isBase){
		string content = loadString(path);
		if(content == null)
			return null;
		return new TextParser(content, isBase);
	}
	
	static TextManager instance;
	
	public static TextManager translate{
		get{
			if(instance == null)
				instance = FindObjectOfType<TextManager>();
			return instance;
		}
	}

	void Awake () {
		// create the singleton
		if (translate == this) {
			if (!transform.parent)
				DontDestroyOnLoad (this);
		}  else {
			// A duplicate removes only this component, not its GameObject.
			Destroy (this);
		}
	}

	//check in the two tables if the key exists, if not english or key return
	public string this[string index]{
		get{
			if(initialized == false)
				init ();
			//check the two tables
			foreach (var p in parser)
				if(p != null && p.contains(index))
					return p[index];
			return english(index);
		}
	}

	public string english(string index){
		// A null key gives null rather than falling back.
		if(index == null)
			return null;
		if(initialized == false)
			init ();
		foreach (var p in defaultParser) {
			if (p != null && p.contains (index))
				return p [index];
		}
		return index;
	}

	public bool hasKey(string index){
		if(index == null)
			return false;
		if(initialized == false)
			init ();
		foreach (var p in parser)
			if(p != null && p.contains(index))
				return true;
		foreach(var p in defaultParser)
			if(p != null && p.contains(index))
				return true;
		
		return false;
	}

	public List<string> allkeys(){
		if(initialized == false)
			init ();
		List<string> rt = new List<string>();
		foreach (var p in parser){
			if(p == null)
				continue;
			// Keys come out in stored form, with line breaks escaped as a backslash and n;
			// device-language keys come first and each key appears once.
			foreach(var key in p){
				if(!rt.Contains(key))
					rt.Add(key);
			}
		}
		foreach (var p in defaultParser){
			if(p == null)
				continue;
			foreach(var key in p){
				if(!rt.Contains(key))
					rt.Add(key);
			}
		}
		return rt;
	}
}
