/*
 * Every frame, loads the text at path and shows each distinct non-whitespace character once, in
 * the order it first appears.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class testText : MonoBehaviour {

	public string path;

	// Update is called once per frame
	void Update () {
		string distinctChars = string.Empty;
		string s = TextManager.loadString(path).Replace("\n"," ");;
		for(int i = 0 ; i < s.Length ; i++){
			char c = s[i];
			if(!distinctChars.Contains(string.Empty+c) && !char.IsWhiteSpace(c)){
				distinctChars+=c;
			}
		}
		GetComponent<Text>().text = distinctChars;
	}
}
