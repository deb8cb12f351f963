/*
 * Timed state that stops player movement, slows time and shows the ship selection panel, then
 * falls back to the formation state after transition_swap_duration (0.35 s) of real time.
 */
using UnityEngine;

public class AnimationStatusTimedSwap : AnimationStatusTimed
{
    public override void Initialize()
    {
        base.Initialize();

        _ttl = AnimationSystem.transition_swap_duration;
        _timeout_animation = AnimationSystem.Instance.AS_Formation;

        PlayerInputs.Instance.EnablePlayerMovement = false;
        TimeHelper.Instance.Slow(AnimationSystem.transition_slow_on_step_per_second);
        InGameUIEventHandler.Instance.BringShipSelectionPanel(true);
    }

    public override void Roll()
    {
        if (TimedRoll())
            return;
    }

    public override bool Input(TRANSITION_INPUT p_type, int? p_id)
    {
        switch (p_type)
        {
            case TRANSITION_INPUT.TOUCH_OFF:
                {
                    return true;
                }
            case TRANSITION_INPUT.TOUCH_ON:
                {
                    return true;
                }
            // Returning false keeps ShipSelectedFlag set, so RollInputs offers the same selection
            // again on the next frame.
            case TRANSITION_INPUT.SHIP_SELECT:
                {
                    return false;
                }
        }

        return true;
    }
}
