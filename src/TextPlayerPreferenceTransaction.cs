/*
 * Shows an int preference and animates each change as a counting value with a pending "+N" or "-N"
 * suffix, scaling rootScale by the moneyLerp curve meanwhile. The animation waits delay seconds,
 * then runs for speed seconds. onStartAnim and onEndAnim fire at its edges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextPlayerPreferenceTransaction : MonoBehaviour {
	
	public bool increment=true;
	
	int currentVal;
	float t;
	int v;

	public float speed = 1;
	public Transform rootScale;
	public ScriptFieldPlayerPreferenceTransaction pref;
	public Text txt;
	public float delay;
	public TranslatedString toreplace;
	public bool debug;
	public Lerp moneyLerp;
	
	public event Action<int,int> onStartAnim = delegate {};
	public event Action onEndAnim = delegate {};
	bool started;

	void Awake() {
		if(txt == null){
			txt = GetComponent<Text>();	
		}
		set(pref.f.val);
		currentVal = pref.f.val;
		v = currentVal;
		t = Time.time-1000f;
		if(!increment){
			pref.f.onchange += set;
		}
		else {
			pref.f.onchange += delegate(int v2) {
				if(debug)Debug.Log("currentVal="+currentVal+" v="+v+" v2="+v2+" "+(Time.time<t+delay+speed));
				// A change that arrives while an animation is still running keeps the old start,
				// so the shown difference adds up; otherwise the last target becomes the new
				// start.
				if(Time.time<t+delay+speed){
					currentVal = v2;
				}
				else {
					v = currentVal;
					currentVal = v2;
				}
				t = Time.time;
				LateUpdate();
			};
		}
	}

	public void ClearSum(){
		v=currentVal;
		// Setting the start to the target and t to 0 ends any animation and removes the suffix.
		t=0;
		LateUpdate();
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
			// With delay 0.5 and speed 1, a change from 100 to 150 reads "100 +50" for 0.5 s, then
			// counts up to "150"; onStartAnim fires only while the text is active.
			float ratio = (Time.time-t-delay)/speed;
			if(ratio>0 && ratio < 1 && !started && txt.gameObject.activeInHierarchy) {
				started =true;
				onStartAnim(currentVal,v);
			}
			if(ratio > 1 && started){
				started = false;
				onEndAnim();
			}
			float r = Mathf.Clamp01(ratio);
			int v2 = (int)Mathf.Lerp(v,currentVal,r);
			if(v2 < currentVal)
				set(v2+" +"+(currentVal-v2));
			else if(v2 > currentVal)
				set(v2+" -"+(v2-currentVal));
			else set(v2);
			rootScale.localScale = Vector3.one*moneyLerp.curve.Evaluate(r);
		}
	}
}
