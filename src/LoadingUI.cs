/*
 * Loads scenesNames[1] when nextScene is Game, and scenesNames[0] for Home or Level.
 */
using UnityEngine;

public class LoadingUI: MonoBehaviour {
	public enum NextScene{Game,Home,Level}
	public static NextScene nextScene=NextScene.Game;
	
	public string[] scenesNames;

	void Start(){
		Application.LoadLevel(scenesNames[nextScene==NextScene.Game?1:0]);
	}
}
