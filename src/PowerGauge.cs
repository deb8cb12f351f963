/*
 * Holds a ship power value: the integer part is the level and the fractional part fills the gauge
 * sprite. addPower or setEmpty records a start fill and a change, then Update eases the fill along
 * curve at SPEED per real second, ignoring time scale. Setting value jumps straight to the new
 * fill and asks the parent ShipIndicator, found in Awake, to refresh its level dots.
 */
using UnityEngine;

public class PowerGauge : MonoBehaviour {

    private const float SPEED = 2f;

    public UISprite gauge;
    public AnimationCurve curve;

    private bool _moving;
    private float _f;
    private float _currentValue;

    private float _valueFrom;
    private float _valueDiff;
    private ShipIndicator _parent;

    void Awake() {
        _parent = transform.parent.gameObject.GetComponent<ShipIndicator>();
    }

    void Update() {
        if (!_moving) {
            return;
        }

        // Unscaled time keeps the gauge moving while the game is paused or slowed; a full
        // animation takes half a second.
        _f += SPEED * Time.unscaledDeltaTime;
        _f = Mathf.Clamp01(_f);
        float value = _valueFrom + curve.Evaluate(_f) * _valueDiff;
        gauge.fillAmount = value;

        // When the animated fill passes 1 below max level, a level was gained and the start shifts
        // down by one so the fill wraps. For example, 0.8 plus 0.5 ends at 1.3 and shows 0.3.
        if (value >= 1f && level != ShipSelector.Instance.maxLevel) {
            _valueFrom--;
            gauge.fillAmount = value - 1f;
        }
        
        if (_f >= 1f) {
            _moving = false;
        }
    }

    public float value {
        get { return _currentValue; }
        set {
            _currentValue = value;
            // At max level the gauge is shown full instead of value % 1, which would show empty.
            gauge.fillAmount = value < ShipSelector.Instance.maxLevel ? value % 1f : 1f;
            _parent.updateLevelDot();
        }
    }

    public int level {
        get { return (int)_currentValue; }
    }

    public float power {
        get { return _currentValue - level; }
    }

    public void addPower(float percent) {
        // At max level, added power is ignored.
        if (_currentValue == ShipSelector.Instance.maxLevel) {
            return;
        }
        int prev = (int)_currentValue;
        _currentValue += percent;
        _currentValue = Mathf.Clamp(_currentValue, 0f, ShipSelector.Instance.maxLevel);

        _valueFrom = gauge.fillAmount;
        // The change is measured from the current fill to the new value relative to the old level,
        // so a level-up ends above 1 and wraps in Update.
        _valueDiff = _currentValue - prev - _valueFrom;
        _f = 0f;
        _moving = true;
    }

    public void setEmpty() {
        _valueFrom = gauge.fillAmount;
        // The fill animates down to 0 while _currentValue is left unchanged.
        _valueDiff = -gauge.fillAmount;
        _f = 0f;
        _moving = true;
    }
}
