/*
 * Spawns the warning prefab under the in-game UI on the first frame after waking, and again after
 * each time this object is disabled. The warning goes at this object's local position, with x
 * stretched for the screen's aspect.
 */
using UnityEngine;

public class TutoPhaseWarning : MonoBehaviour {
    public GameObject warning;

    private bool _disabled = true;
    private Vector3 _scale = Vector3.one;

    private void Awake() {
	    // On a 1080x1920 screen this is 2.25 / 2.4 = 0.9375; on any screen shaped like 480x800 it
	    // is 1.
	    this._scale.x = (float) Screen.width / 480f / ((float) Screen.height / 800f);
    }

    private void OnDisable() {
        _disabled = true;
    }

    private void Update() {
        if (_disabled) {
            _disabled = false;

            Vector3 position = this.transform.localPosition;
            position.Scale(this._scale);
            GameObject wObj = Instantiate(warning) as GameObject;
            wObj.transform.parent = InGameUIEventHandler.Instance.transform;
            wObj.transform.localPosition = position;
            wObj.transform.localScale = Vector3.one;
        }
    }
}
