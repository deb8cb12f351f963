/*
 * First tutorial phase. On enable it resets input and the squadron to ship 0, disables shooting,
 * uses the bomb, stops music and slides the ship in with the tween. When the tween ends it shows
 * the hand and waits for a mouse hold. That hold hides the hand, disables ship selection, enables
 * interaction and resumes the timeline, without destroying the spawner.
 */
using UnityEngine;

public class TutoPhase01 : TutoSpawner
{
    ActiveShip _ship;
    TweenPosition _tween;

    void Awake()
    {
        // Mouse-down is forced both here and on each enable.
        PlayerInputs.Instance.forceMouseDown(true);
        _tween = GetComponent<TweenPosition>();
    }

    public override void OnEnable()
    {
        PlayerInputs.Instance.ResetPosition();
        PlayerInputs.Instance.forceMouseDown(true);
        base.OnEnable();

        // on désactive le tir
        setPlayerShoot(false);

        // on initialise le jeu
        Squadron.Instance.resetAllShips();
        Squadron.Instance.SetActiveShip(0, true);
        ShipSelector.Instance.selectShip(0, false);
        _ship = Squadron.Instance.MainShip;
        _ship.transform.localPosition = _tween.from;
        InGameUIEventHandler.Instance.bomb.useBomb();

        // on fait le son du démarage
        SoundManager.Instance.PlaySound("sfx_ingame_booster");

        MusicSource.Instance.StopMusics();

        _tween.ResetToBeginning();
        // tweenFactor is not zeroed here; Update reads from at factor 0 and the tween value
        // otherwise.
        _tween.enabled = true;
    }

    public override void Update()
    {
        base.Update();

        if (_tween.enabled)
        {
            if (_tween.tweenFactor == 0)
            {
                _ship.transform.localPosition = _tween.from;
            }
            else
            {
                _ship.transform.localPosition = _tween.value;
            }
        }
    }

    public void tweenEnded()
    {
        _tween.enabled = false;

        // hand
        PlayerInputs.Instance.InputInterpreter.SubscribeMouseHold(new MouseInputInterpreter.MouseHoldHandler(onMouseDown));
        showHand(new Vector3(0f, -120f, 0f));
    }

    public void onMouseDown(Vector2 v)
    {
        hideHand();
        // Shooting stays disabled after this. The equal delegate removes the subscription, so the
        // handler runs once.
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseHold(new MouseInputInterpreter.MouseHoldHandler(onMouseDown));

        setShipSelectEnabled(false);
        setPlayerInteraction(true);

        setTimeLinePaused(false);
    }
}
