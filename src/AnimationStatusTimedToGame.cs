/*
 * Timed state that leads back to play: movement turns back on, the squadron disperses if ship
 * selection is on, the slowdown lifts, the panel hides and default music resumes, and after 0.75 s
 * the game state takes over.
 */
using UnityEngine;

public class AnimationStatusTimedToGame : AnimationStatusTimed
{
    public override void Initialize()
    {
        base.Initialize();

        _ttl = AnimationSystem.transition_out_formation_duration;
        _timeout_animation = AnimationSystem.Instance.AS_Game;

        PlayerInputs.Instance.EnablePlayerMovement = true;

        if (InGameUIEventHandler.Instance.ShipSelectEnabled)
        {
            Squadron.Instance.ExecuteFormation(new Squadron.Formation(Squadron.Instance.FormationDisperse));
        }

        TimeHelper.Instance.DisableSlow(AnimationSystem.transition_slow_off_step_per_second);
        InGameUIEventHandler.Instance.BringShipSelectionPanel(false);
        MusicSource.Instance.ResumeDefaultMusic();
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
            // Letting go during this lead-out turns straight back toward formation without waiting
            // for the timer; RollInputs sends TOUCH_OFF only while FormationEnabled is set.
            case TRANSITION_INPUT.TOUCH_OFF:
                {
                    AnimationSystem.Instance.Transition(AnimationSystem.Instance.AST_ToFormation);

                    return true;
                }
            case TRANSITION_INPUT.TOUCH_ON:
                {
                    return true;
                }
            case TRANSITION_INPUT.SHIP_SELECT:
                {
                    return true;
                }
        }

        return true;
    }
}
