using System;

/// <summary>
/// Calls its handler once after Duration has rolled by. TimeHelper rolls it every frame once added
/// with TimeHelper.AddTimer, in seconds or beats, scaled or real time; it removes itself when it
/// fires.
/// </summary>
public class EventTimer
{
    private float _time_elapsed;
    private Action _on_end;

    public float Duration { get; private set; }
    public bool IgnoreTimescale { get; set; }
    public bool BeatBased { get; set; }

    public EventTimer(float p_duration, Action p_on_end)
    {
        Duration = p_duration;
        _on_end = p_on_end;
    }

    public void Roll(float p_delta_time)
    {
        if (_on_end == null)
        {
            return;
        }

        _time_elapsed += p_delta_time;
        if (_time_elapsed >= Duration)
        {
            Action on_end = _on_end;
            _on_end = null;
            TimeHelper.Instance.RemoveTimer(this);
            on_end();
        }
    }
}
