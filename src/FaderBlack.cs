/*
 * Drives a screen fader through its TweenColor and TransitionWidget: show fades in to black at
 * alphaMiddle opacity, hide leaves, and close flags the fader closed and leaves from opaque black,
 * which LevelSelectUI tells apart through IsPlayed and isClosed.
 */
using UnityEngine;

public class FaderBlack : MonoBehaviour {
	private bool _closed;
	private TweenColor _color;
	private TransitionWidget _transition;

	[Range(0, 1)]
	public float alphaMiddle=0.7f;

	void Awake() {
		_color = GetComponent<TweenColor>();
		_transition = GetComponent<TransitionWidget>();
		_transition.ResetToBeginning();
	}

	public bool IsPlayed{
		get{
			return _transition.IsPlayed;
		}
	}

	public bool isClosed{
		get {
			return _closed;
		}
		private set {
			_closed = value;
		}
	}

	public void show(){
		_color.to=new Color(0,0,0,alphaMiddle);
		_transition.ComeIn();
	}
	
	public void hide(){
		_transition.Leave();
	}

	public void close(){
		// Set before Leave so isClosed already reads true when the leave ends.
		_closed=true;
		_color.from=Color.black;
		_transition.Leave();
	}

	public void setToMiddle(){
		GetComponent<UITexture>().alpha=alphaMiddle;
	}
}
