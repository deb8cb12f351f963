/*
 * Singleton state machine that owns one instance of each animation state and starts in the game
 * state. Each frame it passes player inputs to the current state and then rolls it. States change
 * through Transition, which also runs the new state's Initialize, so timed states restart their
 * clock on every entry. Instance is set in Awake, but the state fields stay null until Start
 * builds them.
 */
using UnityEngine;

public class AnimationSystem : MonoBehaviour
{
    public static readonly float transition_in_formation_duration = 0.25F;
    public static readonly float transition_out_formation_duration = 0.75F;
    public static readonly float transition_swap_duration = 0.35F;
    public static readonly float transition_swap_top_amplitude = +0.5F;
    public static readonly float transition_swap_below_amplitude = -0.5F;

    public static readonly float transition_slow_on_step_per_second = -4F;
    public static readonly float transition_slow_off_step_per_second = +1F;

    private static AnimationSystem _instance;

    public AnimationStatus AS_Formation;
    public AnimationStatus AS_Game;

    public AnimationStatusTimed AST_ToFormation;
    public AnimationStatusTimed AST_ToGame;
    public AnimationStatusTimed AST_Swap;

    private AnimationStatus _current_animation;

    public static AnimationSystem Instance
    {
        get
        {
            return _instance;
        }
    }

    private AnimationStatus CurrentAnimation
    {
        get
        {
            return _current_animation;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        AS_Formation = new AnimationStatusFormation();
        AS_Game = new AnimationStatusGame();

        AST_ToFormation = new AnimationStatusTimedToFormation();
        AST_ToGame = new AnimationStatusTimedToGame();
        AST_Swap = new AnimationStatusTimedSwap();

        Transition(AS_Game);
    }

    private void Update()
    {
        // Inputs run before Roll, so a transition caused by an input is initialized and rolled in
        // the same frame.
        RollInputs();

        CurrentAnimation.Roll();
    }

    private void RollInputs()
    {
        // A pending selection stays in ShipSelectedFlag until a state returns true for it.
        if (PlayerInputs.Instance.ShipSelectedFlag != null)
        {
            if (CurrentAnimation.Input(AnimationStatus.TRANSITION_INPUT.SHIP_SELECT, PlayerInputs.Instance.ShipSelectedFlag.Value))
            {
                PlayerInputs.Instance.ShipSelectedFlag = null;
                DebugMode.Instance.Invinciblity = DebugMode.Instance.Invinciblity;
            }
        }

        if (PlayerInputs.Instance.MouseDownFlag)
        {
            if (CurrentAnimation.Input(AnimationStatus.TRANSITION_INPUT.TOUCH_ON))
            {

            }
        }
        else
        {
            // A release is reported on every frame the button is up, not just once, and only while
            // FormationEnabled is set.
            if (DebugMode.Instance.FormationEnabled)
            {
                if (CurrentAnimation.Input(AnimationStatus.TRANSITION_INPUT.TOUCH_OFF))
                {

                }
            }
        }
    }

    public void Transition(AnimationStatus p_target_animation)
    {
        _current_animation = p_target_animation;
        CurrentAnimation.Initialize();
    }
}
