/*
 * A MonoBehaviour whose only member, Start, has an empty body.
 */
using UnityEngine;

public class IntroScreenPositionScrollView : MonoBehaviour {

	void Start () {
	
	}
}
