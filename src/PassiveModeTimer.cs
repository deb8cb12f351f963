/*
 * Drives a fill sprite that counts down a limited passive-mode time and then refills. launchTimer
 * drains it from full over passiveMaxTime, and if it reaches zero Update stops time, pauses the
 * music and sets freezed. empty cuts a running countdown short and animates the fill down. In both
 * cases refillTime must then pass before refill animates the fill back up and makes the timer
 * available again. Timing uses unscaled time minus the spans recorded by pause and resume, so it
 * advances while timeScale is 0.
 */
using UnityEngine;

public class PassiveModeTimer : MonoBehaviour
{
    /// <summary>
    /// Fill units per second for the drain and refill animations, so a full 0-to-1 refill takes
    /// about a third of a second.
    /// </summary>
    private const float SPEED = 3f;

    public float passiveMaxTime;
    public float refillTime;

    [Header("Animation de décompte de temps")]
    public Color normalColor;
    public Color warningColor;
    public AnimationCurve curve;

    static PassiveModeTimer _instance;
    public static PassiveModeTimer Instance
    {
        get { return _instance; }
    }

    bool _paused;
    bool _timing;
    bool _avialable = true;
    /// <summary>
    /// Direction of the fill animation: -1 drains, 1 refills, 0 idle.
    /// </summary>
    int _dir;
    float _f;
    /// <summary>
    /// Start of the current countdown or refill wait; -1 means no refill wait is pending.
    /// </summary>
    float _refTime = -1;
    float _startPause = -1;
    float _pausedTime;

    UISprite _sprite;

    public bool freezed
    {
        get;
        set;
    }

    void Awake()
    {
        _instance = this;
        _sprite = GetComponent<UISprite>();
    }

    void OnEnable()
    {
        reinit();
    }

    void Start()
    {
        reinit();
    }

    void Update()
    {
        if (!_paused)
        {
            if (_timing)
            {
                // Example: passiveMaxTime 10, launched at 100, paused for 2 s, now 105: t is 3 and
                // the fill is 0.7.
                float t = Time.unscaledTime - _refTime - _pausedTime;
                _f = 1f - Mathf.Clamp01(t / passiveMaxTime);
                if (_f <= 0f)
                {
                    _f = 0f;
                    _dir = 0;
                    _timing = false;
                    _refTime = Time.unscaledTime;
                    _pausedTime = 0;

                    // Expiry freezes the game; _refTime was reset just above so the refill wait
                    // counts from this moment.
                    Time.timeScale = 0;
                    MusicSource.Instance.PauseDefaultMusic();
                    freezed = true;
                }

                _sprite.fillAmount = _f;
                // The colour switches to warningColor once the curve, evaluated on the elapsed
                // fraction, reaches 0.5.
                _sprite.color = curve.Evaluate(1f - _f) < 0.5f ? normalColor : warningColor;
            }
            else if (_refTime > 0)
            {
                float t = Time.unscaledTime - _refTime - _pausedTime;
                if (t >= refillTime)
                {
                    _refTime = -1;
                    _pausedTime = 0f;
                    refill();
                }
            }
        }

        // The fill animation still steps while paused, but never during a countdown.
        if (_dir == 0 || _timing)
            return;

        _f += Time.unscaledDeltaTime * SPEED * _dir;
        _f = Mathf.Clamp01(_f);

        // Draining to zero leaves the timer unavailable until refill; refilling to one makes it
        // available and releases the forced mouse state.
        if (_f <= 0f && _dir < 0)
        {
            _dir = 0;
            _avialable = false;
        }
        else if (_f >= 1f && _dir > 0)
        {
            _dir = 0;
            _avialable = true;
            PlayerInputs.Instance.clearForceMouse();
        }

        _sprite.fillAmount = _f;
    }

    public void pause()
    {
        // A second pause keeps the first start time.
        if (_paused)
            return;

        _startPause = Time.unscaledTime;

        _paused = true;
    }

    public void resume()
    {
        // Spans add up, so every pause of the run is subtracted.
        _pausedTime += Time.unscaledTime - _startPause;
        _startPause = -1;
        _paused = false;
    }

    /// <summary>
    /// Called from both OnEnable and Start; resets the fill to full and clears the countdown and
    /// pause spans, but _refTime is not reset here.
    /// </summary>
    public void reinit()
    {
        _f = 1f;
        _dir = 0;
        _timing = false;
        _avialable = true;

        _sprite.fillAmount = 1f;

        _paused = false;
        _startPause = -1;
        _pausedTime = 0f;
    }

    public bool isRunning()
    {
        return _timing;
    }

    public bool isAvialable()
    {
        return _avialable;
    }

    public void setEnabled(bool b)
    {
        if (b)
            launchTimer();
        else
            empty();
    }

    public void launchTimer()
    {
        if (_timing)
            return;

        // When the timer is not available, it asks Director to force the active state instead of
        // starting.
        if (!_avialable)
        {
            Director.Instance.forceActiveState(true);
            return;
        }

        _sprite.color = normalColor;
        _avialable = false;
        _dir = 0;
        _timing = true;
        _refTime = Time.unscaledTime;
        _pausedTime = 0f;
    }

    public void empty()
    {
        // Does nothing unless a countdown is running.
        if (!_timing)
            return;

        _sprite.color = normalColor;
        _avialable = false;
        _timing = false;
        _dir = -1;
        _refTime = Time.unscaledTime;
        _pausedTime = 0f;
    }

    /// <summary>
    /// Starts the refill animation from an empty fill; availability is set at once, before the
    /// animation finishes.
    /// </summary>
    public void refill()
    {
        _sprite.color = normalColor;
        _avialable = true;
        _timing = false;
        _f = 0f;
        _dir = 1;
    }
}
