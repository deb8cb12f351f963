/*
 * Singleton that turns pointer input into a target position for the main ship and exposes flags
 * that the animation system reads. It owns a MouseInputInterpreter and polls it each frame. Its
 * handlers track the press state, the last pointer position and a target clamped to the game
 * bounds, and CurrentPlayerPosition then eases the ship toward that target. forceMouseDown and
 * forceMouseUp can override the press state, and the next real release or press can optionally
 * lift that override. Nothing moves until Activated and EnablePlayerMovement are both true.
 */
using UnityEngine;

public class PlayerInputs : MonoBehaviour
{
    private static PlayerInputs _instance = null;

	public AnimationCurve TouchAccelerationCurve;
	public float MaxTouchDelta;
	public float SensibilityFactor;
	public float PositionElasticity;

    [Header("Control Direct avec multiplicateur")]
    public bool DirectControl = false;

    [Header("Multiplicateur relatif a la taille de l'ecran")]
    public bool RelativeControl = false;
    public Camera mycam;
    public float MoveMultiply = 1f;
    public float MinMultiplyX = 1f;
    public float MaxMultiplyX = 1.8f;
    public float MinHeightInch = 3.5f;
    public float MaxHeightInch = 8.5f;
    public float MultiplyY = 1.2f;
    /// <summary>
    /// X stays 1 when the screen DPI is unknown; Awake always sets Y to X times MultiplyY, so Y is
    /// 1.2 by default.
    /// </summary>
    float _relativeMultiplierX = 1;
    float _relativeMultiplierY = 1;

    bool _mouseDownFlag = false;
	public int? ShipSelectedFlag;

	bool _enablePlayerMovement = false;

    enum FORCE_MOUSE
    {
        MOUSE_NONE,
        MOUSE_DOWN,
        MOUSE_UP
    }

    /// <summary>
    /// While not MOUSE_NONE, this decides what MouseDownFlag returns; the stored flag keeps
    /// updating underneath.
    /// </summary>
    FORCE_MOUSE _forceMouse;

    MouseInputInterpreter _input_interpreter;

	Vector2 _center;
	Vector2? _last_position;
	Vector2 _target_position;

    int _last_touch_count;

    public static PlayerInputs Instance
	{
		get 
		{
			return _instance;
		}
	}

    public bool Activated
    {
        get;
        set;
    }

    public bool MouseDownFlag 
	{
		get
		{
            if (_forceMouse == FORCE_MOUSE.MOUSE_UP)
                return false;
            if (_forceMouse == FORCE_MOUSE.MOUSE_DOWN)
                return true;
            return _mouseDownFlag;
		}
        set
        {
            _mouseDownFlag = value;
        }
	}

	public bool EnablePlayerMovement 
	{
		get 
		{
			return Activated && _enablePlayerMovement;
		}
		set 
		{
			_enablePlayerMovement = value;
		}
	}

	public MouseInputInterpreter InputInterpreter 
	{
		get 
		{
			return _input_interpreter;
		}
	}

    public Vector2 CurrentPlayerPosition 
	{
		get 
		{
		    // Moves a fraction PositionElasticity * fixedDeltaTime of the way to the target; fixed
		    // control multiplies it by 500, e.g. elasticity 0.1 and 0.02 s give 0.002 normally but
		    // 1 with fixed control, which lands on the target.
		    if(!PrefManager.fixedControl)
                return Vector2.Lerp(Squadron.Instance.MainShip.transform.position, _target_position, PositionElasticity * Time.fixedDeltaTime);
            else
                return Vector2.Lerp(Squadron.Instance.MainShip.transform.position, _target_position, PositionElasticity * Time.fixedDeltaTime * 500);
        }
	}

    private void Awake()
	{
		_instance = this;

        Activated = false;
        _input_interpreter = new MouseInputInterpreter();

        if (Screen.dpi > 0)
        {
            // Maps screen height in inches onto the X multiplier; with the default field values, 6
            // inches gives (6 - 3.5) / 5 = 0.5 and so 1.4, and heights outside 3.5 to 8.5 clamp to
            // 1 or 1.8.
            float heightInch = ((float)Screen.height) / Screen.dpi;
            if (heightInch < MinHeightInch)
            {
                _relativeMultiplierX = MinMultiplyX;
            }
            else if (heightInch > MaxHeightInch)
            {
                _relativeMultiplierX = MaxMultiplyX;
            }
            else
            {
                float fPos = (heightInch - MinHeightInch) / (MaxHeightInch - MinHeightInch);

                _relativeMultiplierX = Mathf.Lerp(MinMultiplyX, MaxMultiplyX, fPos);
            }
        }

        _relativeMultiplierY = _relativeMultiplierX * MultiplyY;
    }
    public void Start()
    {
        _input_interpreter.SubscribeMouseDown(MouseDown);
        _input_interpreter.SubscribeMouseHold(MouseHeld);
        _input_interpreter.SubscribeMouseUp(MouseUp);

        // Unless Activated was set before Start, MouseUp returns at once and MouseDownFlag stays
        // true until a later release.
        MouseDownFlag = true;
        MouseUp(Vector2.zero);
    }

    private void Update()
	{
		_input_interpreter.Update ();
	}

	public void InputShip(int p_id)
	{
		ShipSelectedFlag = p_id;
	}

    public void ExplodeBomb()
    {
        Squadron.Instance.LaunchMegaBomb();
    }

    public void ResetPosition()
    {
        _target_position = Vector2.zero;
        _last_position = Vector2.zero;
    }


    void MouseUp(Vector2 p_position)
	{
        if (!Activated)
            return;

        if(Time.frameCount>1)
            MouseDownFlag = false;
	}

    void MouseDown(Vector2 p_position)
    {
        if (!Activated)
            return;

        Vector2 posMouseScreen = Camera.main.WorldToScreenPoint(p_position);
        // Finds the screen corner of the bomb sprite, offset by minus its width and height in
        // local space and projected through mycam; presses above and right of it are ignored here
        // and leave the flag and last position unchanged.
        Vector2 posBombCam1Screen = mycam.WorldToScreenPoint(InGameUIEventHandler.Instance.bomb.transform.TransformPoint(new Vector3(-InGameUIEventHandler.Instance.bomb.GetComponent<UISprite>().width, -InGameUIEventHandler.Instance.bomb.GetComponent<UISprite>().height, 0f)));
        
        if (posMouseScreen.x > posBombCam1Screen.x && posMouseScreen.y > posBombCam1Screen.y)
            return;

        MouseDownFlag = true;
        _last_position = p_position;
    }

    void MouseHeld(Vector2 p_position)
	{
        // Holds with more than one touch are ignored completely, including the last-position
        // update.
        if (Input.touchCount > 1)
            return;

        // When the touch count differs from the last hold, MouseDown runs again, so unless it
        // returns early this frame's delta is zero.
        if (Input.touchCount != _last_touch_count)
        {
            MouseDown(p_position);
            _last_touch_count = Input.touchCount;
        }

        if (EnablePlayerMovement && _last_position != null)
        {
            float x_dif = p_position.x - _last_position.Value.x;
            float y_dif = p_position.y - _last_position.Value.y;

            Vector2 position_dif = new Vector2(x_dif, y_dif); 

            if(!PrefManager.fixedControl)
            {
                if (!DirectControl && !RelativeControl)
                {
                    // In the default mode each axis delta goes through the acceleration curve at
                    // its share of MaxTouchDelta, keeping its sign; e.g. x_dif -0.2 with
                    // MaxTouchDelta 0.4 samples the curve at 0.5 and moves left by curve(0.5) *
                    // SensibilityFactor.
                    position_dif = new Vector2(x_dif == 0 ? 0 : TouchAccelerationCurve.Evaluate(Mathf.Abs(x_dif) / MaxTouchDelta) * SensibilityFactor * Mathf.Sign(x_dif), y_dif == 0 ? 0 : TouchAccelerationCurve.Evaluate(Mathf.Abs(y_dif) / MaxTouchDelta) * SensibilityFactor * Mathf.Sign(y_dif));
                }
                else if (RelativeControl)
                {
                    position_dif.x *= _relativeMultiplierX;
                    position_dif.y *= _relativeMultiplierY;
                }
                else
                {
                    position_dif *= MoveMultiply;
                }
            }

            BoxCollider2D collider = Squadron.Instance.MainShipController.ColliderBounds;	
			Bounds game_bounds = GameBounds.Instance.GameBorderBounds;

            if(!PrefManager.fixedControl)
            {
                // Relative modes add the delta to the target, clamped so the collider, shifted by
                // its offset, stays inside the game bounds: x runs from left edge + half width -
                // offset to right edge - half width - offset.
                _target_position.Set(
                    Mathf.Clamp(_target_position.x + position_dif.x, (game_bounds.center.x - game_bounds.extents.x) - collider.offset.x + (collider.size.x / 2), (game_bounds.center.x + game_bounds.extents.x) - collider.offset.x - (collider.size.x / 2)),
                    Mathf.Clamp(_target_position.y + position_dif.y, (game_bounds.center.y - game_bounds.extents.y) - collider.offset.y + (collider.size.y / 2), (game_bounds.center.y + game_bounds.extents.y) - collider.offset.y - (collider.size.y / 2))
                );
            }
            else
            {
                // Fixed control ignores deltas and puts the target at the pointer, raised by 0.8
                // collider heights, with the same clamping.
                _target_position.Set(
                    Mathf.Clamp(p_position.x, (game_bounds.center.x - game_bounds.extents.x) - collider.offset.x + (collider.size.x / 2), (game_bounds.center.x + game_bounds.extents.x) - collider.offset.x - (collider.size.x / 2)),
                    Mathf.Clamp(p_position.y + (collider.size.y * 0.8f), (game_bounds.center.y - game_bounds.extents.y) - collider.offset.y + (collider.size.y / 2), (game_bounds.center.y + game_bounds.extents.y) - collider.offset.y - (collider.size.y / 2))
                );
            }
        }

        // Stored even while movement is off, so turning movement on in the middle of a hold does
        // not jump from an old position.
        _last_position = p_position;
	}

    public void forceMouseDown()
    {
        forceMouseDown(false);
    }
    /// <summary>
    /// Clears any earlier override and its release hooks before setting the new one.
    /// </summary>
    public void forceMouseDown(bool releaseAtUp)
    {
        clearForceMouse();
        _forceMouse = FORCE_MOUSE.MOUSE_DOWN;

        if (releaseAtUp)
        {
            _input_interpreter.SubscribeMouseUp(releaseForceAtMouseUp);
        }
    }
    public void forceMouseUp()
    {
        forceMouseUP(false);
    }
    public void forceMouseUP(bool releaseAtDown)
    {
        clearForceMouse();
        _forceMouse = FORCE_MOUSE.MOUSE_UP;

        if(releaseAtDown)
        {
            _input_interpreter.SubscribeMouseDown(releaseForceAtMouseDown);
        }
    }

    public void clearForceMouse()
    {
        _forceMouse = FORCE_MOUSE.MOUSE_NONE;
        _input_interpreter.UnsubscribeMouseUp(releaseForceAtMouseUp);
        _input_interpreter.UnsubscribeMouseDown(releaseForceAtMouseDown);
    }

    public bool isMouseForcedDown()
    {
        return _forceMouse == FORCE_MOUSE.MOUSE_DOWN;
    }

    public void releaseForceOnMouseDown()
    {
        _input_interpreter.SubscribeMouseDown(releaseForceAtMouseDown);
    }

    public void releaseForceOnMouseUp()
    {
        _input_interpreter.SubscribeMouseUp(releaseForceAtMouseUp);
    }

    /// <summary>
    /// One-shot hook: drops the override on the next real press, then unsubscribes itself.
    /// </summary>
    void releaseForceAtMouseDown(Vector2 pos)
    {
        clearForceMouse();
        _input_interpreter.UnsubscribeMouseDown(releaseForceAtMouseDown);
    }

    void releaseForceAtMouseUp(Vector2 pos)
    {
        clearForceMouse();
        _input_interpreter.UnsubscribeMouseUp(releaseForceAtMouseUp);
    }
}
