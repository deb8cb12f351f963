/*
 * Slides a pause button in from the left and back out along an animation curve over unscaled time,
 * so it moves while the game is paused. Awake shrinks the translated label to fit maxWidth, takes
 * the slide distance from the label's extent and deactivates the object. show reactivates it and
 * slides it in; hide slides it out and deactivates it at the end. The collider is enabled only
 * once a slide-in completes.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    /// <summary>
    /// States of the slide; with SPEED 4 each slide lasts a quarter of a second.
    /// </summary>
    private const int MOVE_NONE = 0;
    private const int MOVE_IN = 1;
    private const int MOVE_OUT = 2;
    private const float SPEED = 4f;

    public GameObject contener;
    public string labelRes;
    public UILabel label;
    public UISprite background;

    public float maxWidth;

    public AnimationCurve curve;

    bool _enabled;
    int _move;
    int _fontSize;
    float _f;
    float _width; /* background's width */

    BoxCollider _collider;

    void Awake()
    {
        _collider = GetComponentInChildren<BoxCollider>();

        // backup of the label's font size
        _fontSize = label.fontSize;

        setLabel(TextManager.translate[labelRes].ToUpper());
        updateBackground();

        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Each enable starts the button fully off-screen to the left.
        contener.transform.localPosition = new Vector3(-_width, 0f, 0f);
        _fontSize = 0;
    }

    void Update()
    {
        if (_move == MOVE_NONE)
            return;

        float dt = SPEED * Time.unscaledDeltaTime;
        switch (_move)
        {
            case MOVE_IN:
                _f += dt;
                if (_f >= 1f)
                {
                    _move = MOVE_NONE;
                    _collider.enabled = true;
                }
                break;
            case MOVE_OUT:
                _f -= dt;
                if (_f <= 0f)
                {
                    _move = MOVE_NONE;
                    gameObject.SetActive(false);
                }
                break;
        }

        _f = Mathf.Clamp01(_f);

        // _f 0 puts the container at -_width, off-screen, and 1 at its resting x of 0, shaped by
        // the curve.
        float x = Mathf.Lerp(-_width, 0f, curve.Evaluate(_f));
        contener.transform.localPosition = new Vector3(x, 0f, 0f);
    }

    public void setEnabled(bool enabled)
    {
        // Repeated calls with the same state are ignored.
        if (_enabled == enabled)
            return;

        if (enabled)
            show();
        else
            hide();

        _enabled = enabled;
    }

    /// <summary>
    /// Shows the button in place without a slide and leaves _enabled false, so a later show still
    /// runs.
    /// </summary>
    public void showTuto()
    {
        gameObject.SetActive(true);
        _enabled = false;
        contener.transform.localPosition = Vector3.zero;
    }

    public void show()
    {
        if (_enabled)
            return;

        if (_move == MOVE_IN)
            return;

        gameObject.SetActive(true);
        _enabled = true;
        _move = MOVE_IN;
    }

    public void hide()
    {
        // The collider is disabled first so the button cannot be pressed while sliding out.
        if (_move == MOVE_OUT)
            return;

        _collider.enabled = false;
        _enabled = false;
        _move = MOVE_OUT;
    }

    void setLabel(string text)
    {
        label.fontSize = _fontSize;
        label.text = text;
        if (label.width > maxWidth)
        {
            // Example: font size 40 and label width 300 with maxWidth 240 gives size 32.
            label.fontSize = (int)(_fontSize * (maxWidth / label.width));
        }
    }

    void updateBackground()
    {
        // The width covers the label's x offset, its width and 40 units of margin; the background
        // is right-aligned to it.
        _width = label.transform.localPosition.x + label.width + 40f;
        background.transform.localPosition = new Vector3(_width - background.width, 0f, 0f);
    }
}
