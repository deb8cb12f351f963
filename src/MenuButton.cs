/*
 * Base behaviour for menu buttons. Awake caches the sibling sprite, button, collider,
 * TransitionWidget and tweens, then moves the position tween so it ends where the button was
 * placed. show and hide start the TransitionWidget with one delay applied to every tween. onFinish
 * completes the pair: it enables the collider after showing, or deactivates the object after
 * hiding, using the _showing flag that both set. Menu screens read type in their click handlers to
 * decide what a press does.
 */
using UnityEngine;

/**
 * Superclasse des boutons des menus
 */
public class MenuButton : MonoBehaviour
{
	/// <summary>
	/// The menu screens' clickHandler methods switch on these values; a value a screen does not
	/// list falls through with no effect.
	/// </summary>
	public enum ButtonType
	{
		PAUSE_MUSIC,
		PAUSE_SOUND,
		PAUSE_RESUME,
		PAUSE_HOME,
		PAUSE_RESTART,
		PAUSE_OTHERGAMES,
		GAMEOVER_RETRY,
		GAMEOVER_HOME, 
		HOME_START,
		HOME_MOREGAMES,
		HOME_SETTINGS,
		HOME_SOCIAL,
		HOME_FACEBOOK, 
		HOME_SHARE, 
		HOME_NEWSLETTER, 
		WORLD_LEFT,
		WORLD_RIGHT,
		WORLD_HOME,
		WORLD_SELECT, 
		GOODJOB_CONTINUE,
		GOODJOB_RETRY,
		GOODJOB_HOME, 
		ZONE_UP,
		ZONE_DOWN,
		ZONE_GO, 
		COMMON_BACK,
		QUIT_YES,
		QUIT_NO,
		QUIT_MOREGAMES,
		SETTINGS_SOUND,
		SETTINGS_POLICY, 
		SOCIAL_CONNECT,
		SOCIAL_LEADERBOARD,
		SOCIAL_ACHIEVEMENTS, 
		SOCIAL_CLOSE, 
		ASK4RATE_YES, 
		ASK4RATE_NO, 
		ASK4RATE_NOASK, 
		WORLD_PLANET,
		SETTINGS_VIBRATION,
		SETTINGS_CONTROLS, 
		CONTINUE_YES,
		CONTINUE_NO,
		REMOVE_ADS, 
		RESTORE_ADS, 
		OK, 
		HOME_PROMO_SQUADRON
	}
	
	public ButtonType type;
	public UISprite icon;
	public string disabledSprite;
	public bool EndPositionAtStart = false;
	
	protected bool _showing = false;
	/// <summary>
	/// Sprite name captured in Awake and restored by setEnabled(true) after disabledSprite has been
	/// shown.
	/// </summary>
	protected string _enabledSprite;
	protected Collider2D _collider;
	protected TransitionWidget _transition;
	protected TweenPosition _position;
	protected TweenAlpha _alpha;
	protected TweenScale _scale;
	protected UISprite _sprite;
	protected UIButton _button;
	
	/// <summary>
	/// When false, setEnabled never turns the collider on, though setActive and onFinish still do.
	/// </summary>
	public bool controlCollider=true;

	protected bool _enabled = true;
	
	// Awake is called when the script instance is being loaded
	public virtual void Awake()
	{
		_sprite = GetComponent<UISprite>();
		_button = GetComponent<UIButton>();
		if (_sprite != null){
			_enabledSprite = _sprite.spriteName;	
		}
		_collider = GetComponent<Collider2D>();
		_transition = GetComponent<TransitionWidget>();
		_position = GetComponent<TweenPosition>();
		_alpha = GetComponent<TweenAlpha>();
		_scale = GetComponent<TweenScale>();
		
		updateTransitions();
	}

    // This function is called when the object becomes enabled and active
	public virtual void OnEnable()
	{
		// place le bouton à sa position de départ
		if (_position != null && !EndPositionAtStart){
			// Skipped when EndPositionAtStart is set, so a button meant to start visible keeps the
			// resting position Awake gave it.
			transform.localPosition = _position.from;
		}
	}

	/// <summary>
	/// Turns the collider on or off directly, ignoring controlCollider and leaving _enabled and the
	/// sprite unchanged; a button with no collider is left alone.
	/// </summary>
	public virtual void setActive(bool active)
	{
		if (_collider == null){
			return;	
		}
		_collider.enabled = active;
	}
	
	public virtual void setEnabled(bool enabled)
	{
		_enabled = enabled;
		if (_collider != null){
			// Example: with controlCollider false, setEnabled(true) still leaves the collider off,
			// so the button looks enabled but takes no clicks.
			_collider.enabled = enabled && controlCollider;
		}
		// The sprite swap only happens when a disabledSprite name is set; the UIButton's
		// normalSprite is changed as well so both stay in step.
		if (disabledSprite != string.Empty){
			_sprite.spriteName = enabled ? _enabledSprite : disabledSprite;	
			if (_button != null){
				_button.normalSprite = enabled ? _enabledSprite : disabledSprite;
			}
		}
	}
	
	public UILabel label
	{
		get {
			// Searched again on each read, and the search includes this object itself.
			return GetComponentInChildren<UILabel>();
		}
	}

	public virtual void show()
	{
		show (0);
	}
	public void show(float delay)
	{
		// Activated first so that a button without a TransitionWidget still appears, just without
		// animation.
		gameObject.SetActive(true);
		if (_transition == null){
			return;
		}
		setDelay(delay);
		// Read by onFinish to tell whether the finished transition was an entry or an exit.
		_showing = true;
		_transition.ComeIn();
	}
	
	public void hide()
	{
		hide (0);
	}
	public void hide(float delay)
	{
		// Without a TransitionWidget nothing happens, so the button stays visible and clickable.
		if (_transition == null){
			return;
		}
		setDelay(delay);
		if (_collider != null){
			// Clicks stop as soon as the exit starts; onFinish later deactivates the object.
			_collider.enabled = false;
		}
		_showing = false;
		_transition.Leave();
	}
	
	public void setToStart()
	{
		_transition.ResetToBeginning();
	}
	public void setToEnd()
	{
		_transition.SetToEnd();	
	}
	public void forceToEnd()
	{
		// show activates the object and starts the entry, then SetToEnd jumps every tween to its
		// end so the button appears at once.
		show ();
		_transition.SetToEnd();	
	}
	
	public virtual void onFinish()
	{
		// Enables the collider regardless of controlCollider.
		if (_showing){
			if (_collider != null){
				_collider.enabled = true;
			}
		}
		else{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Gives the position, alpha and scale tweens the same delay so they move together; a staggered
	/// look comes from callers passing a different delay to each button.
	/// </summary>
	private void setDelay(float delay)
	{
		if (_position != null){
			_position.delay = delay;	
		}
		if (_alpha != null){
			_alpha.delay = delay;
		}
		if (_scale != null){
			_scale.delay = delay;
		}
	}
	
	private void updateTransitions()
	{
		if (_position != null){
			// Keeps the authored from-to offset but moves the end onto the placed position.
			// Example: from (0,-200), to (0,0), placed at (50,100) gives offset (0,-200), so to
			// becomes (50,100) and from becomes (50,-100).
			Vector3 offset = _position.from - _position.to;
			_position.to = transform.localPosition;
			_position.from = _position.to + offset;
		}
		if (_alpha != null){
			// Alpha and scale start at their from values, so the button is in its pre-entry state
			// before the first show.
			GetComponent<UISprite>().alpha = _alpha.from;	
		}
		if (_scale != null){
			transform.localScale = _scale.from;
		}
		if (EndPositionAtStart && _transition != null){
			// Jumps the tweens to their end so the button starts in its resting, shown state.
			_transition.SetToEnd();
		}
		
	}
}
