/*
 * Adds a time limit to an animation state: real time builds up on each roll, and reaching the
 * limit switches to a preset next state.
 */
using UnityEngine;

public abstract class AnimationStatusTimed : AnimationStatus
{
    protected float _ttl;
    protected AnimationStatus _timeout_animation;

    protected float _time_alive;

    public override void Initialize()
    {
        _time_alive = 0F;
    }

    /// <summary>
    /// Returns true on the frame it hands over, so the caller stops working for this state.
    /// </summary>
    protected bool TimedRoll()
    {
        _time_alive += TimeHelper.Instance.RealDeltaTime;

        if (_time_alive >= _ttl)
        {
            AnimationSystem.Instance.Transition(_timeout_animation);
            return true;
        }

        return false;
    }
}
