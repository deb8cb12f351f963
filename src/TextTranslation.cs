/*
 * On Awake, sets this GameObject's Text to the translation of key, optionally upper-cased or
 * title-cased in the current culture. With NixMode, the label's initial text serves as the key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class TextTranslation : MonoBehaviour {

	public bool NixMode;
	public enum Mode{Normal = 0, Uppercase, Capitalize};
	public Mode mode;
	public string key;

	Text lbl;
	// Use this for initialization

	void Awake () {
		lbl = GetComponent<Text>();
		if(NixMode)
			key = lbl.text;
		translate();
	}

	public void translate(){
		lbl.text = ApplyMode(mode, TextManager.translate[key]);
	}

	public static string ApplyMode(Mode mode, string t){
		switch(mode){
		case Mode.Uppercase: return t.ToUpper();
		case Mode.Capitalize: return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(t);
		case Mode.Normal: return t;
		}
		return t;
	}
}
