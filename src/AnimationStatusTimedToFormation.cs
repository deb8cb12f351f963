/*
 * Timed state that leads into formation: player movement is turned off and time slows, then
 * control passes to the formation state after 0.25 s of real time.
 */
using UnityEngine;

public class AnimationStatusTimedToFormation : AnimationStatusTimed
{
    public override void Initialize()
    {
        base.Initialize();

        _ttl = AnimationSystem.transition_in_formation_duration;
        _timeout_animation = AnimationSystem.Instance.AS_Formation;

        PlayerInputs.Instance.EnablePlayerMovement = false;

        // The regroup and the selection panel both depend on ShipSelectEnabled, so with ship
        // selection off only the slowdown happens.
        if (InGameUIEventHandler.Instance.ShipSelectEnabled)
        {
            Squadron.Instance.ExecuteFormation(new Squadron.Formation(Squadron.Instance.FormationRegroup));
        }

        TimeHelper.Instance.Slow(AnimationSystem.transition_slow_on_step_per_second);
        InGameUIEventHandler.Instance.BringShipSelectionPanel(InGameUIEventHandler.Instance.ShipSelectEnabled);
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
            // All inputs return true and do nothing, so a ship selection that arrives during this
            // lead-in is cleared and lost.
            case TRANSITION_INPUT.SHIP_SELECT:
                {
                    return true;
                }
        }

        return true;
    }
}
