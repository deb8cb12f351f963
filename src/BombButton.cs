/*
 * Shows a bomb button with an available and an unavailable look, swapping its sprite and hiding
 * the rotating widget once the bomb is used. While available, Update spins a shader angle on that
 * widget. addBomb and useBomb each ignore a call that would not change the state.
 */
using UnityEngine;

public class BombButton : MonoBehaviour
{
	public UIWidget rotationWidget;
	[Range(1, 6)]
	public float rotationSpeed;
	public TransitionWidget fader;
	
	private UISprite _sprite;
	private UIButton _button;
	private BoxCollider _collider;
	private TransitionWidget _transition;
	
	private bool _available = true;
	
	void Awake()
	{
		_sprite = GetComponent<UISprite>();
		_button = GetComponent<UIButton>();
		_collider = GetComponent<BoxCollider>();
		_transition = GetComponent<TransitionWidget>();
		
		//Set unavailable until it was loaded the first time
		useBomb();
	}
	
	void Update()
	{
		if(_available && rotationWidget.drawCall)
		{
			// Uses unscaled time, so the spin goes on while the time scale is paused; with speed 2
			// at 10 seconds the angle is -20.
			rotationWidget.drawCall.dynamicMaterial.SetFloat("_Angle", -Time.unscaledTime*rotationSpeed);
		}
	}
	
	public bool available
	{
		get { return _available; }
	}
	
	public void setEnabled(bool enabled)
	{
		_collider.enabled = enabled;
		if(enabled)
			_transition.ComeIn();
		else
			_transition.Leave();
	}
	
	public void addBomb()
	{
		addBomb(false);
	}
	
	public void addBomb(bool anim)
	{
		if(_available)
			return;
		
		_available = true;
		_sprite.spriteName = "Bomb_Button";
		_button.normalSprite = "Bomb_Button";
		rotationWidget.gameObject.SetActive(true);
		
		if(anim)
			fader.ComeIn();
	}
	
	public void useBomb()
	{
		if(!_available)
			return;
		
		_available = false;
		_sprite.spriteName = "Bomb_Button_Indisponible";
		_button.normalSprite = "Bomb_Button_Indisponible";
		rotationWidget.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Unlike setEnabled, only toggles the collider and plays no transition.
	/// </summary>
	public void setActive(bool b)
	{
		_collider.enabled = b;
	}
}
