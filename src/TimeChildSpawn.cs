/*
 * Spawns children on a cooldown once the initial delay runs out, optionally also on the first
 * tick. A curve can shape the cooldown over time, and an optional sound plays with each spawn.
 */
using UnityEngine;

public class TimeChildSpawn : ChildSpawn
{
    public float BaseCooldown;
    public AnimationCurve CooldownCurve;
    public float CooldownCurveDuration;
    public float CooldownCurveMultiplier;

    public bool SpawnOnAwake;

    float _time_alive;
    float _time_since_last_tick;

    public AudioClip sound;


    void playSound()
    {
        if (sound != null)
            SoundManager.Instance.PlaySound(sound.name);
    }

    void FixedUpdate()
    {
        _initial_delay_remaining -= TimeHelper.Instance.MusicFixedDeltaTime;
        if (_initial_delay_remaining <= 0f)
        {
            // _time_alive is zero only on the first tick after the delay, so this spawn happens
            // once per enable.
            if (SpawnOnAwake && _time_alive == 0f)
            {
                SpawnChildren();
                playSound();
            }

            _time_alive += TimeHelper.Instance.MusicFixedDeltaTime;
            _time_since_last_tick += TimeHelper.Instance.MusicFixedDeltaTime;

            // For example, base 1, multiplier 0.5 and a curve value of 1 give 1.5 s. A zero
            // multiplier skips the curve lookup.
            float cooldown = BaseCooldown + (CooldownCurveMultiplier == 0f ? 0f : (CooldownCurve.Evaluate(_time_alive / CooldownCurveDuration) * CooldownCurveMultiplier));
            if (cooldown > 0f && _time_since_last_tick >= cooldown)
            {
                // Subtracting keeps leftover time, so the average rate holds. A cooldown of zero
                // or less never spawns.
                _time_since_last_tick -= cooldown;
                SpawnChildren();
                playSound();
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _time_alive = 0f;
        _time_since_last_tick = 0f;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
