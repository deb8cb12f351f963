/*
 * Shows the hardness name, zone title and zone best score, coloured per hardness, and slides them
 * sideways when hardness changes. next or previous only makes the block leave and records the
 * direction in _change. The hardness itself advances later in comeIn, which
 * LevelSelectUI.selectZone calls once the zones have finished leaving, so the text changes while
 * hidden. Zone and score text are read from LevelSelectUI, GameManager and PrefManager.
 */
using UnityEngine;

public class LevelLabels : MonoBehaviour {
	[Header("Labels")]
	public UILabel hardnessLabel;
	public UILabel zoneLabel;
	public UILabel zoneScore;
	[Header("Animation")]
	public Vector3 decal;
	public Color[] colors;
	public string[] stringRes;
	[Header("Durations")]
	public float inOutDuration=0.5f;
	public float transitionDuration=0.25f;


	/// <summary>
	/// 0 when idle, +1 after next, -1 after previous; comeIn acts only while it is nonzero.
	/// </summary>
	private int _change;
	private int _currentHardness;
	private Vector3 _basePos;
	private TransitionWidget _transition;
	private TweenPosition _position;
	private TweenAlpha _alpha;

	private static LevelLabels _instance;
	public static LevelLabels Instance{
		get{
			return _instance;
		}
	}
	
	void Awake(){
		_instance=this;
		_basePos=transform.localPosition;
		_position=GetComponent<TweenPosition>();
		_alpha=GetComponent<TweenAlpha>();
		_transition=GetComponent<TransitionWidget>();

		// Labels get the text and colour for hardness 0, then start fully transparent.
		updateLabels();

		_transition.SetToEnd();
		zoneLabel.alpha=0;
		hardnessLabel.alpha=0;
	}

	public void refresh(int hardness){
		_currentHardness=hardness;
		updateLabels();
	}
	public void show(){
		setDuration(inOutDuration);
		_change=0;
		_position.from=_basePos-decal;
		refresh(LevelSelectUI.Instance.currentHardness);
		_transition.ComeIn();
	}
	public void hide(){
		setDuration(inOutDuration);
		_change=0;
		_position.from=_basePos+decal;
		_transition.Leave();
	}
	
	public void next(){
		setDuration(transitionDuration);
		_position.from=_basePos-decal;
		_transition.Leave();
		_change=1;
	}
	public void previous(){
		setDuration(transitionDuration);
		_position.from=_basePos+decal;
		_transition.Leave();
		_change=-1;
	}
	public void comeIn(){
		if(_change!=0){
			// Steps hardness opposite to _change and wraps in 0..3, with +4 keeping the sum
			// nonnegative. After next from 2: (2+4-1)%4 = 1. After previous from 1: (1+4+1)%4 = 2.
			_currentHardness=(_currentHardness+4-_change)%4;
			updateLabels();

			// Enters from the side opposite its exit: next set from to base-decal, and now it
			// comes from base+decal.
			_position.from=_basePos+decal*_change;
			_transition.ComeIn();
			_change=0;
		}
	}
	
	public void setToEnd(){
		_transition.SetToEnd();
	}

	private void setDuration(float duration){
		_position.duration=duration;
		_alpha.duration=duration;
	}
	private void updateLabels(){
		// colors and stringRes are indexed by hardness, so each needs at least four entries.
		zoneLabel.color=colors[_currentHardness];
		refreshZoneLabel();
		refreshScoreLabel();
		hardnessLabel.color=colors[_currentHardness];
		hardnessLabel.GetComponent<TranslatedLabel>().setLabelRes(stringRes[_currentHardness]);
	}
	
	public void refreshZoneLabel(){
		if(LevelSelectUI.Instance.currentZone<0){
			zoneLabel.GetComponent<TranslatedLabel>().clear();
		}else{
			// {1} is one-based, so selected zone 0 displays as 1.
			string txt=TextManager.translate["res_zone"].Replace("{0}",GameManager.selectedPlanet.ToString()).Replace("{1}",(GameManager.selectedZone+1).ToString());
			zoneLabel.GetComponent<TranslatedLabel>().setLabel(txt);
		}
	}
	
	public void refreshScoreLabel(){
		int score=PrefManager.getZoneScore(GameManager.selectedPlanet,LevelSelectUI.Instance.currentZone,LevelSelectUI.Instance.currentHardness);
		if(score>0){
			// D10 pads to ten digits, so 1234 becomes "0000001234". A score of zero or less clears
			// the label instead.
			string txt="- "+TextManager.translate["res_zonescore"].Replace("{0}",score.ToString("D10"))+" -";
			zoneScore.GetComponent<TranslatedLabel>().setLabel(txt);
		}else{
			zoneScore.GetComponent<TranslatedLabel>().clear();
		}
	}
}
