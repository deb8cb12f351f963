/*
 * Counts frames and unscaled seconds each Update; once UpdateInterval passes, Fps becomes their
 * ratio and both counters restart, so Fps stays 0 until the first window closes.
 */
using UnityEngine;

/// <summary>
/// Frames per real second, averaged over UpdateInterval seconds.
/// </summary>
public class FpsCounter : MonoBehaviour
{
    private static FpsCounter _instance = null;
    public static FpsCounter Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<FpsCounter>();
            }
            return _instance;
        }
    }

    public float UpdateInterval = 0.5f;

    private int _frames;
    private float _time_elapsed;

    public float Fps { get; private set; }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        _frames++;
        _time_elapsed += Time.unscaledDeltaTime;
        if (_time_elapsed >= UpdateInterval)
        {
            // Dividing by the elapsed time, not UpdateInterval, counts the overshoot: 31 frames in
            // 0.52 s gives about 59.6.
            Fps = _frames / _time_elapsed;
            _frames = 0;
            _time_elapsed = 0f;
        }
    }
}
