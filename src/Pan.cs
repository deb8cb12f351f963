using UnityEngine;

/// <summary>
/// A page of UI. Pages are laid out apart in the editor; SetReadyToShow puts one in place, and it
/// counts as animating for animDuration seconds each time it is shown.
/// </summary>
public class Pan : MonoBehaviour {
	public float animDuration = 0;

	float endAnim;

	public void SetReadyToShow(){
		transform.localPosition = Vector3.zero;
	}

	void OnEnable(){
		endAnim = Time.time + animDuration;
	}

	public bool inAnim{
		get{ return gameObject.activeInHierarchy && Time.time < endAnim; }
	}
}
