/*
 * Shows an int preference in a Text, optionally inside a translated template; with increment on, a
 * change counts over one second instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextPlayerPreference : MonoBehaviour {
	
	public bool increment=true;
	
	int currentVal;
	float t;
	int v;
	
	public ScriptFieldPlayerPreference pref;
	public Text txt;
	public TranslatedString toreplace;
	
	void Awake() {
		if(txt == null){
			txt = GetComponent<Text>();	
		}
		set(pref.f.val);
		currentVal = pref.f.val;
		v = currentVal;
		// A start time far in the past makes the first ratio 1, so the current value shows at
		// once.
		t = Time.time-1000f;
		if(!increment){
			pref.f.onchange += set;
		}
		else {
			pref.f.onchange += delegate(int v2) {
				// Counting starts half a second later: going from 10 to 20, the text holds 10 for
				// 0.5 s, then reaches 20 one second later.
				t = Time.time+0.5f;
				v=currentVal;
				currentVal = v2;
			};
		}
	}
	
	void set(int v){
		set(string.Empty+v);
	}
	
	void set(string v){
		string val = toreplace.str;
		if(val.Contains("%1$d")){
			txt.text = val.Replace("%1$d",v);
		}
		else txt.text = v;
	}
	
	void LateUpdate() {
		if(increment && Application.isPlaying){
			float ratio = Mathf.Clamp01((Time.time-t));
			set((int)Mathf.Lerp(v,currentVal,ratio));
		}
	}
}
