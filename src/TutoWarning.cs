/*
 * Destroys its own GameObject when its alpha tween finishes; Awake registers this through
 * onFinished.
 */
using UnityEngine;

public class TutoWarning : MonoBehaviour {
    private TweenAlpha _tween;

    private void Awake() {
        this._tween = GetComponent<TweenAlpha>();
        EventDelegate.Set(this._tween.onFinished, autoDestroy);
    }

    public void autoDestroy() {
        Destroy(gameObject);
    }
}
