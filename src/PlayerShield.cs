/*
 * Shows the player shield and plays an appear or disappear transition on an fx sprite, blending
 * its color and scale along curves over duration seconds. setActive starts a transition and Update
 * drives it each frame. When a disappear ends, the shield object turns itself off and calls
 * Squadron.EndOfShieldAnim.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour {

    public GameObject hit;
    [Header("effet de transition")]
    public SpriteRenderer fx;
    public float duration;
    public AnimationCurve colorCurve;
    public Color colorFrom;
    public Color colorTo;
    public AnimationCurve scaleCurve;
    public Vector3 scaleFrom;
    public Vector3 scaleTo;
	
	// -1 pour disparaitre
	// 1 pour apparaitre
	// 0 si idle ou fini
	private int _dir = 0;
	/// <summary>
	/// Time.time when the current transition began; progress is measured from it.
	/// </summary>
	private float _startTime;

    void Update()
    {
      if(_dir != 0)
      {
            // Progress runs from 0 to 1 over duration seconds, clamped so late frames finish
            // exactly at 1.
            float p = (Time.time - _startTime)/duration;
            p = Mathf.Clamp01(p);

            // Disappearing runs the curves backwards; for example, p 0.25 gives t 0.75.
            float t = _dir < 0 ? (1 - p) : p;

            fx.color = Color.Lerp(colorFrom, colorTo, colorCurve.Evaluate(t));
            fx.transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, scaleCurve.Evaluate(t));

            if (p >= 1) {
                fx.gameObject.SetActive(false);
                if (_dir < 0) {
                    // Only a disappear hides the shield; a finished appear leaves it shown with
                    // the fx off.
                    this.gameObject.SetActive(false);
                    Squadron.Instance.EndOfShieldAnim();
                }
                _dir = 0;
            }
        }
    }

    public void showHit() {
        // Switching hit off and then on restarts it even when it is already active.
        hit.SetActive(false);
        hit.SetActive(true);
    }

    public void setActive(bool b) {
        setActive(b, true);
    }

    public void setActive(bool b, bool anim) {
        // The object is turned on even when b is false so the disappear can play; with anim false
        // it is simply left active.
        this.gameObject.SetActive(true);
        if(anim) {
            _startTime = Time.time;
            fx.gameObject.SetActive(true);
            _dir = b ? 1 : -1;
            showHit();
        }
    }

    public void deactivate() {
        fx.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        // Clearing _dir drops any unfinished transition, so a later enable does not resume it.
        _dir = 0;
    }
}
