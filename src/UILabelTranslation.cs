using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILabelTranslation : MonoBehaviour {
	// Use this for initialization
	
	public string key;
	void Awake(){
		translate();
	}

	public void translate(){
		UILabel a = GetComponent<UILabel>();
		a.text = TextManager.translate[key];
	}
}
