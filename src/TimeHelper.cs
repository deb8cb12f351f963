/*
 * Provides per-frame time deltas in real and music units, sets or eases Time.timeScale for slow
 * motion and pause, and rolls registered EventTimers. Other scripts reach it through the static
 * Instance that Awake sets. Slow with a step only stores a target and a rate, and Update then
 * moves timeScale toward the target in real time, keeping the fixed step and the music and sound
 * pitch in line. Timers are added and removed through pending lists that Update applies after
 * rolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeHelper : MonoBehaviour
{
    /// <summary>
    /// 0.02 * 0.15 gives the 0.003 fixed step that instant Slow sets, so eased and instant slow
    /// motion end on the same physics step.
    /// </summary>
    private const float _slow_factor = 0.15f;
    private const float _fixed_time = 0.02f;

    private float _last_real_time_since_startup;
    private float _timescale_target;
    private float _timescale_step;

    private List<EventTimer> _lst_timers = new List<EventTimer>();
    private List<EventTimer> _lst_timers_to_add = new List<EventTimer>();
    private List<EventTimer> _lst_timers_to_remove = new List<EventTimer>();

    private static TimeHelper _instance = null;
    public static TimeHelper Instance { get { return _instance; } }

    public float MusicDeltaTime { get; private set; }
    public float MusicFixedDeltaTime { get; private set; }
    public float RealDeltaTime { get; private set; }
    public float RealMusicDeltaTime { get; private set; }
    public float NormalSpeed { get; set; }

    private void Awake()
    {
        _instance = this;
        NormalSpeed = 1;
    }

    public void AddTimer(EventTimer _timer)
    {
        _lst_timers_to_add.Add(_timer);
    }

    public void RemoveTimer(EventTimer _timer)
    {
        _lst_timers_to_remove.Add(_timer);
    }

    private void Update()
    {
        // Scaled game time converted to beats, so a 0.02 s frame at 120 BPM gives 0.04.
        MusicDeltaTime = Time.deltaTime * (MusicSource.Instance.Bpm / 60f);
        // Real delta ignores Time.timeScale, so it keeps advancing during slow motion and pause;
        // after ResetTime the first frame measures from the reset.
        RealDeltaTime = Time.realtimeSinceStartup - _last_real_time_since_startup;
        RealMusicDeltaTime = RealDeltaTime * (MusicSource.Instance.Bpm / 60f);
        _last_real_time_since_startup = Time.realtimeSinceStartup;

        // Easing holds while the game is paused. Slow(-2) from 1 lowers timeScale by 2 per real
        // second and stops at 0.15 after about 0.43 s, when the step is cleared. The clamp spans
        // target to NormalSpeed when slowing and 0 to target when speeding up.
        if (!Mathf.Approximately(_timescale_step, 0f) && !Director.Instance.gamePaused)
        {
            Time.timeScale = Mathf.Clamp(Time.timeScale + _timescale_step * RealDeltaTime, (_timescale_step < 0) ? _timescale_target : 0f, (_timescale_step > 0) ? _timescale_target : NormalSpeed);
            Time.fixedDeltaTime = _fixed_time * Time.timeScale;
            MusicSource.Instance.Source.pitch = Time.timeScale;
            SoundMaestro.Instance.pitchSounds(Time.timeScale);

            if (Mathf.Approximately(Time.timeScale, _timescale_target))
            {
                _timescale_step = 0f;
            }
        }

        // Each timer advances by the delta matching its two flags: real or scaled time, counted in
        // beats or seconds.
        for (int i = 0; i < _lst_timers.Count; i++)
        {
            if (_lst_timers[i].IgnoreTimescale)
            {
                if (_lst_timers[i].BeatBased)
                {
                    _lst_timers[i].Roll(RealMusicDeltaTime);
                }
                else
                {
                    _lst_timers[i].Roll(RealDeltaTime);
                }
            }
            else
            {
                if (_lst_timers[i].BeatBased)
                {
                    _lst_timers[i].Roll(MusicDeltaTime);
                }
                else
                {
                    _lst_timers[i].Roll(Time.deltaTime);
                }
            }
        }

        // Applied after the roll, so timers added or removed during it don't change the list being
        // iterated. A new timer first rolls on the next frame. Removals run after additions, so a
        // timer both added and removed in one frame ends up removed.
        while (_lst_timers_to_add.Count > 0)
        {
            _lst_timers.Add(_lst_timers_to_add[0]);
            _lst_timers_to_add.Remove(_lst_timers_to_add[0]);
        }

        while (_lst_timers_to_remove.Count > 0)
        {
            _lst_timers.Remove(_lst_timers_to_remove[0]);
            _lst_timers_to_remove.Remove(_lst_timers_to_remove[0]);
        }
    }

    private void FixedUpdate()
    {
        MusicFixedDeltaTime = Time.fixedDeltaTime * (MusicSource.Instance.Bpm / 60f);
    }

    #region time controls

    /// <summary>
    /// Unpausing does not restore NormalSpeed. It resumes at slow-motion speed, which is 0.15 when
    /// NormalSpeed is 1.
    /// </summary>
    public void Pause(bool p_on)
    {
        Time.timeScale = p_on ? 0f : NormalSpeed * _slow_factor;
        if (SoundMaestro.Instance.ambianceSound != null)
        {
            SoundMaestro.Instance.ambianceSound.pitch = Time.timeScale;
        }
    }

    public void Pause()
    {
        Pause(true);
    }

    public void Unpause()
    {
        Pause(false);
    }

    public bool IsPaused()
    {
        return Time.timeScale == 0f;
    }

    public void Slow(bool p_on, float? p_step = null)
    {
        // Without a step the change is immediate. With one, only the target and rate are stored,
        // and Update eases toward the target.
        if (p_step == null)
        {
            Time.timeScale = p_on ? _slow_factor : NormalSpeed;
            Time.fixedDeltaTime = p_on ? 0.003f : _fixed_time;
        }
        else
        {
            _timescale_target = p_on ? _slow_factor : NormalSpeed;
            _timescale_step = p_step.Value;
        }
    }

    public void Slow(float? p_step = null)
    {
        Slow(true, p_step);
    }

    public void DisableSlow(float? p_step = null)
    {
        Slow(false, p_step);
    }

    /// <summary>
    /// A paused game also counts as slowed, since 0 is below NormalSpeed.
    /// </summary>
    public bool IsSlowed()
    {
        return Time.timeScale < NormalSpeed;
    }

    #endregion

    /// <summary>
    /// Back to normal speed with no easing left to drag it back, and no timers.
    /// </summary>
    public void ResetTime()
    {
        // Cleared first so Slow(false) sets normal speed directly and no later Update eases away
        // from it.
        _timescale_step = 0f;
        Slow(false);
        _last_real_time_since_startup = Time.realtimeSinceStartup;
        _lst_timers.Clear();
        _lst_timers_to_add.Clear();
        _lst_timers_to_remove.Clear();
    }

}
