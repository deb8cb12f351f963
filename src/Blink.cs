using UnityEngine;

/// <summary>
/// Hit flash: the owner shows the blink colour for the duration (scaled seconds), then its own
/// colour again. A blink during a blink restarts it and keeps the owner's colour from before.
/// </summary>
public class Blink
{
    private IColoredElement _owner;
    private float _duration;
    private Color _color;
    private Color _owner_color;
    private EventTimer _timer;

    public Blink(IColoredElement p_owner, float p_duration, Color p_color)
    {
        _owner = p_owner;
        _duration = p_duration;
        _color = p_color;
    }

    public void PerformBlink()
    {
        PerformBlink(_color);
    }

    public void PerformBlink(Color p_color)
    {
        if (_timer == null)
        {
            _owner_color = _owner.GetColor();
        }
        else
        {
            TimeHelper.Instance.RemoveTimer(_timer);
        }

        _owner.SetColor(p_color);
        _timer = new EventTimer(_duration, EndBlink);
        TimeHelper.Instance.AddTimer(_timer);
    }

    /// <summary>
    /// Ends a running blink at once, giving the owner its colour back.
    /// </summary>
    public void Dispose()
    {
        if (_timer != null)
        {
            TimeHelper.Instance.RemoveTimer(_timer);
            EndBlink();
        }
    }

    private void EndBlink()
    {
        _timer = null;
        // An owner destroyed meanwhile (a boss body part) has nothing left to colour.
        if (_owner is Object && (Object)_owner == null)
        {
            return;
        }
        _owner.SetColor(_owner_color);
    }
}
