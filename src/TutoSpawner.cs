/*
 * Base class for the pooled tutorial phases. OnEnable applies the inspector flags to player input,
 * weapons, the timeline and the ship selector, makes the player invincible and computes the
 * horizontal scale. A subclass ends its phase by calling autoDestroy. resume() instead lets this
 * class's Update end the phase on the next whole beat. showHand and hideHand manage the single
 * hand used by most subclasses, and OnDisable removes any hand still shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoSpawner : MonoBehaviour {
    public bool playerInteraction = true;
    public bool playerShoot = false;
    public bool 			shipSelectorEnabled 	= true;
    public bool timeLinePaused = false;

    public GameObject tutoHand;
    protected GameObject _hand;
    protected List<GameObject> _warnings;

    private bool _resumeOnBeat = false;
    /// <summary>
    /// resume() stores the whole beat it was called in. Called at 7.6, the phase ends on the first
    /// frame with musicTime at 8 or more.
    /// </summary>
    private int _resumeTime;

    protected Vector3 _scale = Vector3.one;

    public virtual void OnEnable() {
        DebugMode.Instance.Invinciblity = true;
		setPlayerInteraction(playerInteraction);
        setPlayerShoot(playerShoot);
        setTimeLinePaused(timeLinePaused);
        setShipSelectEnabled(shipSelectorEnabled);

		// Stretches horizontal hand positions by screen aspect relative to 480x800.
		this._scale.x = (float)Screen.width / 480f / ((float)Screen.height / 800f);
    }

    public virtual void Update() {
        if (_resumeOnBeat) {
            if(_resumeTime < (int) Director.Instance.musicTime) {
                _resumeOnBeat = false;
                setTimeLinePaused(false);
                autoDestroy();
            }
        }
    }

    public virtual void OnDisable() {
        if(_hand != null) {
            hideHand();
        }
    }

    /// <summary>
    /// The phase object must carry a PooledGameobject, because each way a phase ends goes through
    /// this call.
    /// </summary>
    protected void autoDestroy() {
		this.GetComponent<PooledGameobject>().Dispose();
	}

    protected void setPlayerInteraction(bool b) {
        PlayerInputs.Instance.Activated = b;
    }

    protected void setPlayerShoot(bool b) {
        Squadron.Instance.setWeaponEnabled(b);
    }

    protected void setTimeLinePaused(bool b) {
        Director.Instance.ProgressPaused = b;
    }

    protected void setShipSelectEnabled(bool b) {
        InGameUIEventHandler.Instance.ShipSelectEnabled = b;
    }

    protected void resume() {
        _resumeTime = (int) Director.Instance.musicTime;
        _resumeOnBeat = true;
    }

    protected void showHand() {
        showHand(Vector3.zero);
    }

    /// <summary>
    /// With no tutoHand prefab, no hand is created, and the hideHand calls made by subclasses then
    /// do nothing.
    /// </summary>
    protected void showHand(Vector3 pos) {
        if(tutoHand == null)
            return;
        pos.Scale(this._scale);

        _hand = Instantiate(tutoHand) as GameObject;
        _hand.transform.parent = InGameUIEventHandler.Instance.transform;
        _hand.transform.localPosition = pos;
        _hand.transform.localScale = Vector3.one;
    }

    protected void hideHand() {
        if(_hand == null)
            return;
        Destroy(_hand);
    }
}
