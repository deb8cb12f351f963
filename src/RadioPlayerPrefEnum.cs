/*
 * Enum version of the radio button: a click writes value into the preference, and the button stays
 * non-interactable while the preference equals value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class RadioPlayerPrefEnum<E,Preference,Field> : MonoBehaviour where Preference : PlayerPreferenceEnum<E> where Field : ScriptField<Preference>{

	public E value;

	public Field preference;
	public Button btn;

	bool initialized=false;
	bool selected_;

	void Start(){
		if(initialized)return;
		initialized=true;
		btn=GetComponent<Button>();
		btn.onClick.AddListener(delegate {
			Preference p = preference.f;
			p.val = value;
		});
		selected = preference.f.val.Equals(value);
		preference.f.onchange += delegate(E i) {
			selected = i.Equals(value);
		};
	}
	
	public bool selected {
		get {
			// Reading selected before Start has run performs the one-time setup, so the result
			// reflects the current preference.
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
