/*
 * Shows a zone's star rating as a row of LevelStar items, each with a background sprite and an
 * "on" sprite faded by its own transition. The row slides out on next or previous. onFinish then
 * moves it to the opposite side and reloads its colour and count for the new hardness from
 * LevelLabels and LevelSelectUI, and comeIn brings it back.
 */
using UnityEngine;

public class LevelStar:MonoBehaviour{
	public UISprite starBG;
	public UISprite starOn;
	private TransitionWidget _transition;

	void Awake(){
		_transition=starOn.GetComponentInChildren<TransitionWidget>();
		_transition.ResetToBeginning();
	}

	public void setColor(Color color){
		starBG.color=color;
	}

	public void setActive(bool active){
		setActive(active,false);
	}
	
	/// <summary>
	/// With anim, the star's transition plays in or out. Without it, the transition jumps to its
	/// end or start and the alpha is set directly to 1 or 0.
	/// </summary>
	public void setActive(bool active,bool anim){
		if(anim){
			if(active){
				_transition.ComeIn();
			}else{
				_transition.Leave();
			}
		}else{
			if(active){
				_transition.SetToEnd();
				starOn.alpha=1;
			}else{
				_transition.ResetToBeginning();
				starOn.alpha=0;
			}
		}
	}
}

public class LevelStars:MonoBehaviour {
	public LevelStar[] stars;
	public Vector3 decal;

	private int _value;
	/// <summary>
	/// Pending slide direction: 0 for none, 1 after previous, -1 after next. onFinish acts only
	/// while it is nonzero.
	/// </summary>
	private int _dir;
	private TweenPosition _position;
	private TransitionWidget _transition;

	void Awake(){
		_position=GetComponent<TweenPosition>();
		_transition=GetComponent<TransitionWidget>();
		_transition.ResetToBeginning();
	}

	public int value{
		get{
			return _value;
		}
		set{
			// Clamped to 0..stars.Length and applied without animation. With three stars, 5 lights
			// all three and -1 lights none.
			_value=Mathf.Clamp(value,0,stars.Length);
			for(int i=0;i<stars.Length;i++){
				stars[i].setActive(i<_value);
			}
		}
	}
	/// <summary>
	/// Uses the same clamp as value, but the stars change through their animated transitions.
	/// </summary>
	public void setValue(int value){
		_value=Mathf.Clamp(value,0,stars.Length);
		for(int i=0;i<stars.Length;i++){
			stars[i].setActive(i<_value,true);
		}
	}

	public void setColor(Color color){
		foreach (LevelStar star in stars) {
			star.setColor(color);
		}
	}

	public void show(){
		_dir=0;
		_position.from=decal*-1;
		setColor(LevelLabels.Instance.colors[LevelSelectUI.Instance.currentHardness]);
		// The star count is left unchanged when no zone is selected.
		if(LevelSelectUI.Instance.zones.currentZone!=null){
			value=LevelSelectUI.Instance.zones.currentZone.stars;
		}
		_transition.ComeIn();
	}

	public void hide(){
		_dir=0;
		_position.from=decal;
		_transition.Leave();
	}

	public void previous(){
		_dir=1;
		_position.from=decal;
		_transition.Leave();
	}

	public void next(){
		_dir=-1;
		_position.from=decal*-1;
		_transition.Leave();
	}
	
	public void comeIn(){
		_transition.ComeIn();
		setColor(LevelLabels.Instance.colors[LevelSelectUI.Instance.currentHardness]);
	}

	public void onFinish(){
		if(_dir!=0 && !_transition.IsPlayed){
			// Moves the row opposite its exit: previous set from to decal, so the row now sits at
			// -decal.
			_position.from=decal*(_dir>0?-1:1);
			transform.localPosition=_position.from;
			setColor(LevelLabels.Instance.colors[LevelSelectUI.Instance.currentHardness]);
			if(LevelSelectUI.Instance.zones.currentZone!=null){
				value=LevelSelectUI.Instance.zones.currentZone.stars;
			}
			_dir=0;
		}
	}
}
