/*
 * Starts a level. On enable it resets input, the squadron and the selection to ship 0, clears
 * invincibility, disables shooting and interaction, restarts ambience, stops music and slides the
 * main ship in, then notifies the Director. When the tween ends the hand appears. The first mouse
 * hold begins the game, restores interaction, shooting and UI, resumes the timeline and destroys
 * the spawner.
 */
using UnityEngine;

public class LevelStart : TutoSpawner
{
    ActiveShip _ship;
    TweenPosition _tween;

    void Awake()
    {
        _tween = GetComponent<TweenPosition>();
        Squadron.startSpawner = this;
    }

    public override void OnEnable()
    {
        PlayerInputs.Instance.ResetPosition();
        PlayerInputs.Instance.clearForceMouse();
        PlayerInputs.Instance.forceMouseDown(true);

        PlayerInputs.Instance.Activated = false;

        base.OnEnable();

        DebugMode.Instance.Invinciblity = false;

        setPlayerShoot(false);
        setPlayerInteraction(false);

        // on initialise le jeu
        Squadron.Instance.resetAllShips();
        Squadron.Instance.SetActiveShip(0, true);
        ShipSelector.Instance.selectShip(0, false);
        // _ship is read after ship 0 has been made active and selected.
        _ship = Squadron.Instance.MainShip;
        _ship.transform.localPosition = _tween.from;

        // on fait continuer le son des planetes
        SoundManager.Instance.PlaySound("sfx_ingame_booster");

        SoundMaestro.Instance.ambianceSound = null;
        SoundMaestro.Instance.PlaySoundAmbiance();

        MusicSource.Instance.ResumeDefaultMusic();
        MusicSource.Instance.StopMusics();

        _tween.ResetToBeginning();
        // With factor 0 and the tween enabled, Update holds the ship at from until the tween
        // advances.
        _tween.tweenFactor = 0;
        _tween.enabled = true;

        Director.Instance.GameStart();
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
        Director.Instance.GameBegin();

        setPlayerInteraction(true);
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseHold(new MouseInputInterpreter.MouseHoldHandler(onMouseDown));
        setPlayerInteraction(true);

        InGameUIEventHandler.Instance.setActive(true);

        setPlayerShoot(true);

        DebugMode.Instance.Invinciblity = false;

        // Unlike LevelContinue, the timeline resumes here whether or not this is a boss level.
        setTimeLinePaused(false);

        autoDestroy();
    }
}
