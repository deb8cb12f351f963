/*
 * Base class for sliding menu screens. nextStage plays the TweenPosition forward to an offset of
 * 900 units left or right and can also scroll the background. previousStage plays the tween back
 * in reverse, and onFinish then either hides the stage or activates it. Only an activated stage
 * handles Escape, which it does through back.
 */
using UnityEngine;

public class MenuStage : MonoBehaviour
{
	public ScrollBackground background;
	
	protected bool _activated = false;
	
	protected TweenPosition _position;
	protected TransitionWidget _transition;
	
	// Awake is called when the script instance is being loaded
	public virtual void Awake()
	{
		// Resets the global time scale to normal, since Time.timeScale carries over between
		// scenes.
		Time.timeScale = 1;
		_position = GetComponent<TweenPosition>();
		_transition = GetComponent<TransitionWidget>();
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _activated){
			if (PluginScript.Instance.zalriviaIsOpen) return;
			SoundManager.Instance.PlaySound("sfx_menu_back");
			back();
		}
	}
	
	public bool activated
	{
		get {
			return _activated;	
		}
	}
	
	public virtual void show()
	{
	}
	
	public virtual void hide()
	{
	}
	
	public virtual void nextStage(bool back, bool moveBG)
	{
		gameObject.SetActive(true);
		deactivate();
		// back true gives +900 on x and false gives -900; the same sign is passed to the
		// background scroll.
		float dir = back ? 1 : -1;
		_position.delay = 0;
		_position.to = new Vector3(900*dir, 0, 0);
		_transition.ComeIn();
		if (moveBG){
			background.horizontalScroll((int)dir);	
		}
	}
	public virtual void previousStage(bool back, bool moveBG)
	{
		gameObject.SetActive(true);
		float dir = back ? 1 : -1;
		_position.delay = .1f;
		_position.to = new Vector3(900*dir, 0, 0);
		transform.position = _position.to;
		_transition.Leave();
		if (moveBG){
			background.horizontalScroll((int)dir);	
		}
	}
	
	public virtual void activate()
	{
		setActivated(true);
	}
	public virtual void deactivate()
	{
		setActivated(false);
	}
	
	protected virtual void setActivated(bool active)
	{
		_activated = active;
	}
	
	public virtual void clickHandler(MenuButton button)
	{

	}
	
	public virtual void back()
	{
		setActivated(false);
	}
	
	public virtual void onFinish()
	{
		// A factor of 1 means the forward play from nextStage ended off screen, so the stage is
		// hidden; otherwise the reverse play from previousStage has ended and the stage starts
		// taking input.
		if (Mathf.Approximately(_position.tweenFactor, 1)){
			gameObject.SetActive(false);
		}
		else{
			activate();
		}
	}
}
