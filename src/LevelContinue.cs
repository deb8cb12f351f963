/*
 * Stages a continue. On enable it parks the main ship at the tween start with shooting and
 * interaction off and invincibility on, restarts ambience, and slides the ship in while blinking
 * it. When the tween ends it shows the hand and waits for a mouse hold. That hold begins the game,
 * restores input and shooting, respawns the squadron, resumes the timeline except on boss levels,
 * and destroys the spawner.
 */
using UnityEngine;

public class LevelContinue : TutoSpawner {

    ActiveShip _ship;
    TweenPosition _tween;

    void Awake()
    {
        _tween = GetComponent<TweenPosition>();
    }

    public override void OnEnable()
    {
        PlayerInputs.Instance.ResetPosition();
        PlayerInputs.Instance.forceMouseDown(true);

        base.OnEnable();

        DebugMode.Instance.Invinciblity = true;

        setPlayerShoot(false);
        setPlayerInteraction(false);

        // on initialise le jeu
        _ship = Squadron.Instance.MainShip;
        _ship.transform.localPosition = _tween.from;

        // on fait continuer le son des planetes
        SoundManager.Instance.PlaySound("sfx_ingame_booster");

        SoundMaestro.Instance.ambianceSound = null;
        SoundMaestro.Instance.PlaySoundAmbiance();

        _tween.ResetToBeginning();
        // With factor 0 and the tween enabled, Update holds the ship at from until the tween
        // advances.
        _tween.tweenFactor = 0;
        _tween.enabled = true;

	}

    public override void Update()
    {
        base.Update();

        // The ship follows the tween by copying its value each frame, using from directly at
        // factor 0.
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

        // Blinks the ship: it is visible in the second quarter of each half second, so it toggles
        // every 0.25 s while Update runs.
        bool visible = Time.time % 0.5f > 0.25f;
        Squadron.Instance.MainShipController.GameobjectRenderer.SetActive(visible);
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

        PlayerInputs.Instance.forceMouseDown(true);
        setPlayerShoot(true);

        Squadron.Instance.Respawn.respawn(true);
        Squadron.Instance.setWeaponEnabled(true);

        // On boss levels the timeline stays paused here.
        if (!GameManager.Instance.isBossLevel())
        {
            setTimeLinePaused(false);
        }

        autoDestroy();
    }
}
