/*
 * On Awake, sets the required UILabel's text to the TextManager translation of key.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILabelTranslation : MonoBehaviour {
	// Use this for initialization
	
	public string key;
	void Awake(){
		translate();
	}

	public void translate(){
		UILabel label = GetComponent<UILabel>();
		label.text = TextManager.translate[key];
	}
}
