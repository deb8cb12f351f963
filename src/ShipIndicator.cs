/*
 * Shows one ship's slot in the selector: power gauges, weapon icon, level dots and a destroyed
 * bar. Update runs two separate animations on unscaled time: an alpha fade between the lit sprites
 * and the dimmed off sprites, and a scale change between normal size and SELECTED_SIZE. enable,
 * disable, select, deselect, destroy and release set the start, target and progress of these
 * animations. The _first flag makes the first select or deselect apply its look at once, and a
 * finished shrink back to normal size can turn the squadron's weapon back on.
 */
using UnityEngine;

public class ShipIndicator : MonoBehaviour
{
    private const float SPEED_ALPHA = 6f;
    private const float SPEED_SCALE = 6f;

    /// <summary>
    /// Scale of the selected indicator, 30% larger than normal.
    /// </summary>
    static readonly Vector3 SELECTED_SIZE = new Vector3(1.3f, 1.3f, 1.3f);

    public UISprite circleBG;
    public UISprite meter;
    public UISprite meterOff;

    public UISprite weapon;
    public UISprite weaponOff;

    public UISprite destroyBar;

    public UISprite[] dots;

    /// <summary>
    /// True until the first select, deselect or disable, so the initial look is applied without
    /// animation.
    /// </summary>
    bool _first = true;
    bool _selected;
    bool _enabled;
    bool _destroyed;

    PowerGauge _power;
    PowerGauge _powerOff;
    TransitionWidget _flash;

    BoxCollider _collider;

    /// <summary>
    /// Whether a fade or a scale animation is in progress; each one's progress runs from 0 to 1 at
    /// six units per second.
    /// </summary>
    bool _alphaChange;
    bool _scaleChange;

    float _fAlpha;
    float _fScale;

    float _alphaFrom;
    float _alphaTo;

    Vector3 _scaleFrom;
    Vector3 _scaleTo;

    void Awake()
    {
        _power = meter.GetComponent<PowerGauge>();
        _powerOff = meterOff.GetComponent<PowerGauge>();
        _flash = circleBG.GetComponent<TransitionWidget>();
        _collider = GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        // Enabling clears the flags and hides the off sprites; power and scale are left as they
        // are.
        selected = false;
        _enabled = false;
        _destroyed = false;
        meterOff.alpha = 0f;
        weaponOff.alpha = 0f;
    }

    void Update()
    {
        if (_alphaChange)
        {
            _fAlpha += SPEED_ALPHA * Time.unscaledDeltaTime;
            _fAlpha = Mathf.Clamp01(_fAlpha);

            float a = Mathf.Lerp(_alphaFrom, _alphaTo, _fAlpha);
            meter.alpha = a;
            weapon.alpha = a;

            // The off sprites mirror the lit ones at reduced strength: at lit alpha 0.4 the
            // meter-off is 0.42 and the weapon-off 0.18.
            meterOff.alpha = (1f - a) * 0.7f;
            // A destroyed ship keeps its weapon-off sprite unchanged.
            if (!_destroyed)
                weaponOff.alpha = (1f - a) * 0.3f;

            if (_fAlpha >= 1f)
            {
                _alphaChange = false;

                weapon.gameObject.SetActive(true);
            }
        }

        if (_scaleChange)
        {
            _fScale += SPEED_SCALE * Time.unscaledDeltaTime;
            _fScale = Mathf.Clamp01(_fScale);

            transform.localScale = Vector3.Lerp(_scaleFrom, _scaleTo, _fScale);

            if (_fScale >= 1f)
            {
                _scaleChange = false;
                // The weapon returns only after a shrink back to normal size, with the selector
                // closed, the hide-weapon option on, respawn allowing weapons, the game not ended
                // and gameStart false.
                if (_scaleTo == Vector3.one && 
                    ! ShipSelector.Instance.isEnabled() && 
                    GameManager.Instance.hideWeaponInPassiveMode &&
                    Squadron.Instance.Respawn.weaponAllowed &&
                    ! Director.Instance.isGameEnded &&
                    !Director.Instance.gameStart
                )
                {
                    Squadron.Instance.setWeaponEnabled(true);
                }
            }
        }
    }

    void OnPress(bool pressed)
    {
        // A press goes through the click path with the object's name; the release passes the same
        // name so the handler can match ids.
        if (pressed)
            InGameUIEventHandler.Instance.ClickGameobject(gameObject);
        else
            InGameUIEventHandler.Instance.releaseShipButton(gameObject.name);
    }

    public void setActive(bool b)
    {
        if (_collider == null)
            _collider = GetComponent<BoxCollider>();

        // A destroyed ship's collider stays off whatever is requested.
        _collider.enabled = b && !_destroyed;
    }

    /// <summary>
    /// Indicates if the ship is selected.
    /// </summary>
    /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
    public bool selected
    {
        get { return _selected; }
        set { _selected = value; }
    }

    public float power
    {
        get { return _power.value; }
        set { _power.value = value; }
    }

    public bool destroyed
    {
        get { return _destroyed; }
    }

    /// <summary>
    /// Enable the ship
    /// </summary>
    public void enable()
    {
        if (_enabled || _destroyed)
            return;

        weapon.gameObject.SetActive(true);

        _enabled = true;

        // If a fade is already running, its progress is mirrored so the reverse starts from the
        // current alpha. Example: a fade-out at 0.3 shows alpha 0.7, and the fade-in restarted at
        // 0.7 also shows 0.7.
        _fAlpha = _alphaChange ? 1f - _fAlpha : 0f;

        _alphaFrom = 0f;
        _alphaTo = 1f;
        _alphaChange = true;

        _collider.enabled = true && !_destroyed;
    }

    /// <summary>
    /// Disable the ship
    /// </summary>
    public void disable()
    {
        if (!_enabled || _destroyed)
            return;

        weapon.gameObject.SetActive(true);

        // Disabling also ends the first-use state, so a later select animates.
        _first = false;

        _enabled = false;

        _fAlpha = _alphaChange ? 1f - _fAlpha : 0f;

        _alphaFrom = 1f;
        _alphaTo = 0;
        _alphaChange = true;

        _collider.enabled = false;
    }

    /// <summary>
    /// Select the ship
    /// </summary>
    public void select()
    {
        if (_selected)
            return;

        _enabled = true;

        // The first select snaps the sprites to their selected alpha and returns without scaling
        // or setting _selected.
        if (_first)
        {
            setElementsSelected(true);
            _first = false;
            return;
        }

        _collider.enabled = true && !_destroyed;

        _selected = true;

        // Mirrored like the fade, so an interrupted shrink turns into a grow from the current
        // size.
        _fScale = _scaleChange ? 1f - _fScale : 0f;

        _scaleFrom = Vector3.one;
        _scaleTo = SELECTED_SIZE;
        _scaleChange = true;
    }

    /// <summary>
    /// Deselect the ship
    /// </summary>
    public void deselect()
    {
        // The first deselect snaps to the dimmed look even if the indicator was never selected.
        if (_first)
        {
            setElementsSelected(false);
            _enabled = false;
            _first = false;
            return;
        }

        if (!_selected)
            return;

        _selected = false;

        _fScale = _scaleChange ? 1f - _fScale : 0f;

        _scaleFrom = SELECTED_SIZE;
        _scaleTo = Vector3.one;
        _scaleChange = true;
    }

    public void addPower(float percent)
    {
        // A gauge already at the selector's maxLevel takes no more power and does not flash.
        if (_power.value == ShipSelector.Instance.maxLevel)
            return;

        _power.addPower(percent);
        _powerOff.addPower(percent);

        _flash.ResetToBeginning();
        _flash.ComeIn();

        updateLevelDot();

        if (_power.value == ShipSelector.Instance.maxLevel)
            AchievementManager.submitAchievement("com.renrivan.game.Squadron.Thisismadness");
    }

    public void updateLevelDot()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            TransitionWidget t = dots[i].GetComponent<TransitionWidget>();
            if (i < _power.level)
                t.ComeIn();
            else
                t.Leave();
        }
    }

    public void destroy(bool lastShip)
    {
        if (_destroyed)
            return;

        _destroyed = true;
        _enabled = false;

        if (!lastShip)
        {
            _power.setEmpty();
            _powerOff.setEmpty();

            // The kept power is the whole part minus one, floored at zero: if the gauge reads 2.6
            // it keeps 1, at 0.8 it keeps 0. The last ship keeps its power.
            float p = _power.value;
            p = Mathf.Floor(p) - 1f;
            if (p < 0f)
                p = 0f;
            _power.value = p;
            _powerOff.value = p;
        }

        circleBG.GetComponent<TransitionWidget>().ComeIn();
        destroyBar.GetComponent<TransitionWidget>().ComeIn();

        // Fades the lit sprites out from fully on and shrinks back to normal from the current
        // scale; the collider stays off until release.
        _fAlpha = 0f;
        _alphaFrom = 1f;
        _alphaTo = 0;
        _alphaChange = true;

        _fScale = 0f;
        _scaleFrom = transform.localScale;
        _scaleTo = Vector3.one;
        _scaleChange = true;

        _collider.enabled = false;
    }

    /// <summary>
    /// Returns false for a ship that is not destroyed; ShipSelector counts a ship as available
    /// again only when this returns true.
    /// </summary>
    public bool release(bool anim)
    {
        if (!_destroyed)
            return false;

        _destroyed = false;

        weapon.gameObject.SetActive(false);

        // With anim the fade from lit to dim runs again; without it the dimmed look is set at
        // once.
        if (anim)
        {
            circleBG.GetComponent<TransitionWidget>().ComeIn();
            destroyBar.GetComponent<TransitionWidget>().Leave();

            _fAlpha = 0f;
            _alphaFrom = 1f;
            _alphaTo = 0;
            _alphaChange = true;
        }
        else
        {
            circleBG.GetComponent<TransitionWidget>().SetToEnd();
            destroyBar.GetComponent<TransitionWidget>().ResetToBeginning();
            destroyBar.alpha = 0f;
            meter.alpha = 0f;
            weapon.alpha = 0;
            meterOff.alpha = 1;
        }

        _collider.enabled = true;

        return true;
    }

    /// <summary>
    /// Resets selection, destruction and both gauges for a new run; scale, _first and the collider
    /// are left as they are.
    /// </summary>
    public void reinit()
    {
        selected = false;
        _enabled = false;
        _destroyed = false;
        _power.value = 0;
        _powerOff.value = 0;
        weapon.gameObject.SetActive(true);
        destroyBar.alpha = 0;
    }

    public void setSelected(bool b)
    {
        setSelected(b, b);
    }

    /// <summary>
    /// With highlighted false a ship gets the selected look but keeps normal scale and reports
    /// selected as false.
    /// </summary>
    public void setSelected(bool b, bool highlighted)
    {
        _selected = b && highlighted;
        setElementsSelected(b);
        transform.localScale = highlighted ? SELECTED_SIZE : Vector3.one;
    }

    void setElementsSelected(bool b)
    {
        weapon.alpha = meter.alpha = b ? 1f : 0f;
        meterOff.alpha = b ? 0f : 0.7f;
        weaponOff.alpha = b ? 0f : 0.3f;
    }
}
