/*
 * Makes a button act as one option of a radio group bound to an int preference: a click stores
 * value, and the button is disabled while the preference equals value.
 */
using UnityEngine;

[RequireComponent(typeof(AdvancedButton))]
public class RadioPlayerPref : MonoBehaviour {

	public int value;

	public ScriptFieldPlayerPreference preference;
	public AdvancedButton btn;

	bool initialized=false;
	bool selected_;

	void Start(){
		if(preference!=null){
			SetPreference(preference.f);
		}
	}

	public void SetPreference(PlayerPreference p){
		if(p==null)return;
		// The guard keeps repeated calls from adding the listeners twice.
		if(initialized)return;
		initialized=true;
		btn=GetComponent<AdvancedButton>();
		btn.onClick.AddListener(delegate {
			p.val = value;
		});
		selected = p.val==value;
		p.onchange += delegate(int i) {
			selected = i==value;
		};
	}

	public bool selected {
		get {
			if(!initialized){
				Start();
			}
			return selected_;
		}
		set {
			selected_=value;
			btn.interactable = !value;
		}	
	}
}
