/*
 * Keeps a slider and a float preference in step in both directions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPlayerPref : MonoBehaviour {

	public ScriptFieldPlayerPreferenceFloat preference;

	void Start(){
		Slider s = GetComponent<Slider>();
		s.value = preference.f.val;
		preference.f.onchange += delegate(float f) {
			s.value = f;
		};
		s.onValueChanged.AddListener(sliderChanged);
	}

	public void sliderChanged(float f){
		// Skipping equal values keeps the two change events from echoing each other.
		if(f != preference.f.val){
			preference.f.val = f;
		}
	}
}
