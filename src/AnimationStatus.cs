/// <summary>
/// State contract: Initialize on entry, Roll every frame, and Input returning whether an input was
/// taken.
/// </summary>
public abstract class AnimationStatus
{
    public enum TRANSITION_INPUT
    {
        TOUCH_OFF,
        TOUCH_ON,
        SHIP_SELECT,
    };

    public abstract void Initialize();

    public abstract void Roll();

    public abstract bool Input(TRANSITION_INPUT p_type, int? p_id = null);
}
