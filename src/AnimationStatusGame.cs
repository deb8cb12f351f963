/*
 * Normal play state: entering it restores player movement, lifts the time slowdown and hides ship
 * selection. Releasing the touch moves to the formation state, other inputs change nothing, and
 * every input reports as handled.
 */
using UnityEngine;

public  class AnimationStatusGame : AnimationStatus
{
    public override void Initialize()
    {
        PlayerInputs.Instance.EnablePlayerMovement = true;
        TimeHelper.Instance.DisableSlow(AnimationSystem.transition_slow_off_step_per_second);

        InGameUIEventHandler.Instance.BringShipSelectionPanel(false);
    }
    
    public override void Roll()
    {
    }
    public override bool Input(TRANSITION_INPUT p_type, int? p_id)
    {
        switch (p_type)
        {
            case TRANSITION_INPUT.TOUCH_OFF:
                AnimationSystem.Instance.Transition(AnimationSystem.Instance.AST_ToFormation);
                return true;

            case TRANSITION_INPUT.TOUCH_ON:
                return true;

            case TRANSITION_INPUT.SHIP_SELECT:
                return true;
        }

        return true;
    }
}
