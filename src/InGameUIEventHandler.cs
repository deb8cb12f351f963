/*
 * Routes in-game button presses, the Escape key and app suspension to the HUD widgets and to
 * Director. A ship button works as a press-then-release pair. Click records the pressed id and the
 * time and calls forceMouseUp on PlayerInputs. releaseShipButton commits the switch only if the
 * same id is released, and Update drops a press held longer than selectTime. setActive and
 * BringShipSelectionPanel show or hide the selector, bar, bomb and pause widgets together, and the
 * static Instance is only set in Awake.
 */
using UnityEngine;

public class InGameUIEventHandler : UIEventHandler
{
    public TransitionWidget TextureMask;

    public UILabel ScoreLabel;
    public UILabel MultiplyLabel;
    public UILabel ComboLabel;

    /// <summary>
    /// UI objects
    /// </summary>
    public ShipSelector selector;
    public UIBar bar;
    public BombButton bomb;
    public PauseButton pause;

    [Header("Temps de selection du vaisseau (sec)")]
    public float selectTime;

    [HideInInspector]
    public GameObject bossWarning;
    /// <summary>
    /// Unscaled time at which the pending ship press began; read only while shipPressed is 0 or
    /// more.
    /// </summary>
    private float _pressedTime;
    [HideInInspector]
    public int shipPressed = (-1);

    /// <summary>
    /// Instance.
    /// </summary>
    static InGameUIEventHandler _instance = null;
    public static InGameUIEventHandler Instance { get { return _instance; } }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        _instance = this;

        // Ship selection starts allowed; BringShipSelectionPanel consults this flag before
        // bringing the widgets in.
        ShipSelectEnabled = true;
    }

    protected override void  Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Escape pauses only while player inputs are activated, and the ship buttons and bomb are
        // switched off first.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerInputs.Instance.Activated)
        {
            setActive(false);
            Director.Instance.PauseGame();
        }

        // Unscaled time is used so a press still expires while timeScale is 0. Example: with
        // selectTime 0.5, a press at 10.0 still held at 10.6 is dropped, and a later release no
        // longer matches shipPressed.
        if (shipPressed >= 0)
        {
            float dt = Time.unscaledTime - _pressedTime;
            if (dt >= selectTime)
            {
                shipPressed = -1;
                PlayerInputs.Instance.clearForceMouse();
            }
        }
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    void OnApplicationPause(bool paused)
    {
        // Suspending the app pauses the game the same way as the pause button.
        if (paused)
        {
            setActive(false);
            Director.Instance.PauseGame();
        }
    }

    /// <summary>
    /// Turns input on or off for the bomb and the ship buttons together; the pause button is not
    /// touched here.
    /// </summary>
    public void setActive(bool b)
    {
        bomb.setActive(b);
        selector.setActive(b);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="InGameUIEventHandler"/> ship select enabled.
    /// </summary>
    /// <value><c>true</c> if ship select enabled; otherwise, <c>false</c>.</value>
    public bool ShipSelectEnabled { get; set; }

    /// <summary>
    /// Click the specified p_type and p_id.
    /// </summary>
    /// <param name="p_type">P_type.</param>
    /// <param name="p_id">P_id.</param>
    protected override void Click(CLICK_TYPE p_type, int p_id = -1)
    {
        // Stays NONE in every branch, and PlaySFX in the base class has an empty body.
        SOUND_TYPE sound_type = SOUND_TYPE.NONE;
    
        switch (p_type)
        {
            case CLICK_TYPE.SHIPSELECT:
                // A new press is ignored while the mouse is already forced down.
                if (PlayerInputs.Instance.isMouseForcedDown())
                    break;

                // The id comes from the '#' suffix of the button name, parsed in ClickGameobject;
                // e.g. "Button_ShipSelect#2" arrives as SHIPSELECT with id 2.
                PlayerInputs.Instance.forceMouseUp();

                shipPressed = p_id;
                _pressedTime = Time.unscaledTime;
                break;

            case CLICK_TYPE.BOMB:
                // The bomb fires only when the BombButton reports it available; otherwise the
                // press is dropped.
                if (bomb.available)
                {
                    bomb.useBomb();
                    PlayerInputs.Instance.ExplodeBomb();
                }
                break;

            case CLICK_TYPE.PAUSE:
                setActive(false);
                Director.Instance.PauseGame();
                break;

            default:
                break;
        }
        PlaySFX(sound_type);

    }

    public void releaseShipButton(string buttonName)
    {
        int id = -1;
        // Names without exactly one '#' leave id at -1. Only a release on the same button that was
        // pressed commits the switch.
        if (buttonName.Split('#').Length == 2)
        {
            int.TryParse(buttonName.Split('#')[1], out id);
        }

        if (id == shipPressed)
        {
            PlayerInputs.Instance.InputShip(id);
            // The sound is skipped when the selector already reports this id as current, as read
            // after InputShip has run.
            if (ShipSelector.Instance.currentSelected != id)
                SoundManager.Instance.PlaySound("sfx_ingame_changeship");

            // Director is notified, then the pending press is cleared and the forced mouse state
            // released, as in the timeout path in Update.
            Director.Instance.shipChanged();
            shipPressed = -1;
            PlayerInputs.Instance.clearForceMouse();
        }
    }

    public override void ToggleGameobject(GameObject p_object)
    {
    }

    /// <summary>
    /// Back is empty, so the base class's Escape handling adds nothing to the pause done in Update.
    /// </summary>
    protected override void Back()
    {
    }

    /// <summary>
    /// Brings the ship selection panel.
    /// </summary>
    /// <param name="p_enabled">If set to <c>true</c> p_enabled.</param>
    public void BringShipSelectionPanel(bool p_enabled)
    {
        // Once the game has ended the panel can still be hidden but never brought in.
        if(Director.Instance.isGameEnded && p_enabled)
            return;

        // The mask follows the requested state even when ship selection is disabled, while the
        // widgets below are forced off.
        BringTextureMask(p_enabled);

        if (!ShipSelectEnabled)
            p_enabled = false;

        selector.setEnabled(p_enabled);
        bar.setEnabled(p_enabled);
        // In the tutorial the pause button and the weapon are left as they are.
        if (!GameManager.Instance.isTuto)
        {
            pause.setEnabled(p_enabled);

            // Bringing the panel in may turn off the squadron's weapon; ShipIndicator turns it
            // back on when a ship shrinks back to normal size.
            if (p_enabled && GameManager.Instance.hideWeaponInPassiveMode)
            {
                Squadron.Instance.setWeaponEnabled(false);
            }
        }

    }

    /// <summary>
    /// Brings the texture mask.
    /// </summary>
    /// <param name="p_enabled">If set to <c>true</c> p_enabled.</param>
    public void BringTextureMask(bool p_enabled)
    {
        BringWidget(TextureMask, p_enabled);
    }

    public void HighlightShipSelected(int p_id)
    {
        selector.select(p_id);
    }

    public void removeBossWarning()
    {
        // Returns at once when no warning is shown, so repeated calls do nothing.
        if (bossWarning == null)
            return;

        // The warning object is destroyed and its sound stopped and cleared before the field is
        // reset to null.
        GameObject.Destroy(bossWarning);
        SoundMaestro.Instance.warningSound.Stop();
        SoundMaestro.Instance.warningSound = null;
        bossWarning = null;
    }
}
