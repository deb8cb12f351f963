/*
 * Drives every UITweener on its object as one transition. ComeIn plays them forward and Leave
 * plays them in reverse, each also enabling or disabling child colliders when ControlColliders is
 * set. IsPlayed reports which direction was last requested.
 */
using UnityEngine;

/**
 * Apllique le mouvement d'ouverture et de fermeture d'un menu ou des ses éléments
 */
public class TransitionWidget : MonoBehaviour 
{
	private UITweener[] _tweens;
	private bool _going_in = false;
	private Collider2D[] _colliders;
	
	public bool ControlColliders = true;
	
	public void Awake()
	{
		_tweens = GetComponents<UITweener>();
		_colliders = GetComponentsInChildren<Collider2D>();
	}
	
	public bool IsPlayed
	{
		get { return _going_in; }
	}
	
	public void ComeIn()
	{
		_going_in = true;
		
		// Activated before playing so the tweens can run on a hidden object.
		gameObject.SetActive(true);
		
		for (int i = 0; i < _tweens.Length; i++) {
			_tweens[i].PlayForward();
		}
		
		if (ControlColliders){
			for (int i = 0; i < _colliders.Length; i++) {
				_colliders[i].enabled = true;
			}
		}
	
	}
	
	public void Leave()
	{
		_going_in = false;
		
		for (int i = 0; i < _tweens.Length; i++) {
			_tweens[i].PlayReverse();
		}
		
		if (ControlColliders){
			for (int i = 0; i < _colliders.Length; i++) {
				_colliders[i].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Deactivates the object only when Leave was the last request.
	/// </summary>
	public void CommitTransition()
	{
		if (!_going_in){
			gameObject.SetActive (_going_in);
		}
	}
	
	// Remet la tween à sa position initiale
	public void ResetToBeginning()
	{
		// May run before Awake, for example from another script's Awake, so the tween list is
		// filled on demand.
		if (_tweens == null)
			Awake ();
		_going_in = false;
		
		for (int i = 0; i < _tweens.Length; i++) {
			_tweens[i].ResetToBeginning();
			_tweens[i].tweenFactor = 0;
		}
	}
	
	public void SetToEnd()
	{
		if (_tweens == null)
			Awake ();
		_going_in = true;
		
		for (int i = 0; i < _tweens.Length; i++) {
			_tweens[i].tweenFactor = 1;
		}
	}
}
