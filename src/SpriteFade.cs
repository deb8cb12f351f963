using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fades one of its sprites in, from transparent to opaque, over a duration in beats (a boss phase
/// showing its damaged look). Index -1 or a duration of 0 means no fade.
/// </summary>
public class SpriteFade : MonoBehaviour
{
    public List<SpriteRenderer> Sprites = new List<SpriteRenderer>();

    private SpriteRenderer _fading;
    private float _duration;
    private float _time_elapsed;

    public void StartFade(int p_index, float p_duration)
    {
        if (p_index < 0 || p_duration <= 0f)
        {
            return;
        }

        _fading = Sprites[p_index];
        _duration = p_duration;
        _time_elapsed = 0f;
        SetAlpha(0f);
    }

    private void Update()
    {
        if (_fading == null)
        {
            return;
        }

        _time_elapsed += TimeHelper.Instance.MusicDeltaTime;
        SetAlpha(Mathf.Clamp01(_time_elapsed / _duration));
        if (_time_elapsed >= _duration)
        {
            _fading = null;
        }
    }

    private void SetAlpha(float p_alpha)
    {
        Color c = _fading.color;
        c.a = p_alpha;
        _fading.color = c;
    }
}
