/*
 * Formation state of the animation system: entering it freezes player movement, slows time and
 * shows the ship selection panel. A new touch returns to the game state, and a ship pick swaps the
 * squadron and then plays the swap transition. Every input reports as handled.
 */
using UnityEngine;

public class AnimationStatusFormation : AnimationStatus
{
	public override void Initialize()
	{
        PlayerInputs.Instance.EnablePlayerMovement = false;
        TimeHelper.Instance.Slow(AnimationSystem.transition_slow_on_step_per_second);

        InGameUIEventHandler.Instance.BringShipSelectionPanel(true);
    }

	public override void Roll()
	{
	}

	public override bool Input(TRANSITION_INPUT p_type, int? p_id)
    {
		switch (p_type)
		{
            case TRANSITION_INPUT.TOUCH_OFF:
                return true;

            case TRANSITION_INPUT.TOUCH_ON:
                AnimationSystem.Instance.Transition(AnimationSystem.Instance.AST_ToGame);
		        return true;
		    
            case TRANSITION_INPUT.SHIP_SELECT:
                Squadron.Instance.Swap(p_id.Value);
		        AnimationSystem.Instance.Transition(AnimationSystem.Instance.AST_Swap);
		        return true;
		}

		return true;
	}
}
