/*
 * Manages the grid of zone buttons for the selected planet. Each LevelZone holds a state (locked,
 * enabled, selected), colours for the current hardness, and star dots filled from PrefManager.
 * LevelZones shows them and keeps one selected index in sync with GameManager.selectedZone and
 * LevelSelectUI.selectZone. It also slides the whole grid out and back on hardness changes. Its
 * onFinish refreshes the grid once it is out, re-enters it, restores buttons and reselects a zone,
 * and a finished entry reactivates the menu.
 */
using UnityEngine;

public class LevelZone : MonoBehaviour {
	public const int STATE_LOCKED=0;
	public const int STATE_ENABLED=1;
	public const int STATE_SELECTED=2;
	public UISprite enabledSprite;
	public UISprite disabledSprite;
	public UISprite selectedSprite;
	public UISprite lockedSprite;
	public ZoneDots dots;
	public UILabel label;
	public UISprite bossSprite;
	public int zoneID;
	public Color[] basicColors;
	public Color[] selectedColors;
	public Color[] lockedColors;

	private int _stars;
	/// <summary>
	/// Starts at -1 so the setHardness(0) in Awake is not skipped by the equality check.
	/// </summary>
	private int _hardness=-1;
	private int _state=STATE_ENABLED;
	private CircleCollider2D _collider;
	private TransitionWidget _transition;
	private TransitionWidget _selectTrans;

	void Awake(){
		_collider=GetComponent<CircleCollider2D>();
		_transition=GetComponent<TransitionWidget>();
		_selectTrans=selectedSprite.GetComponent<TransitionWidget>();
		setHardness(0);
		// Zones start at zero scale with input off. Colliders come back through
		// LevelZones.setActivated.
		transform.localScale=Vector3.zero;
		_collider.enabled=false;
	}
	
	public int state {
		get {
			return _state;
		}
	}
	public int stars {
		get {
			return _stars;
		}
		set {
			_stars = value;
			dots.value=value;
		}
	}
	public CircleCollider2D collider {
		get {
			return _collider;
		}
	}

	public void setHardness(int hardness){
		// A repeated call with the same hardness skips recolouring. Hardness indexes the three
		// colour arrays, so each needs an entry for every hardness used.
		if(_hardness==hardness)return;
		_hardness=hardness;
		enabledSprite.color=basicColors[hardness];
		selectedSprite.color=selectedColors[hardness];
		lockedSprite.color=lockedColors[hardness];
		bossSprite.color=lockedColors[hardness];
		dots.setColors(lockedColors[hardness]);
	}

	public void refreshState(){
		// Availability and stars are read for the menu's current hardness. A locked zone keeps its
		// previous star value.
		bool avail=PrefManager.isZoneAvailable(GameManager.selectedPlanet,zoneID,LevelSelectUI.Instance.currentHardness);
		if(avail){
			setState(STATE_ENABLED);
			stars=PrefManager.getZoneStars(GameManager.selectedPlanet,zoneID,LevelSelectUI.Instance.currentHardness);
		}else{
			setState(STATE_LOCKED);
		}
	}


	public void setState(int state) {
		setState(state,false);
	}
	public void setState(int state,bool anim) {
		switch(state){
		// Locked: the selection transition is reset, the dots and label are hidden, and a boss
		// zone shows the boss icon in place of the lock.
		case STATE_LOCKED:
			_selectTrans.ResetToBeginning();
			enabledSprite.gameObject.SetActive(true);
			disabledSprite.gameObject.SetActive(true);
			selectedSprite.gameObject.SetActive(false);
			dots.gameObject.SetActive(false);
			label.gameObject.SetActive(false);
			if(GameManager.Instance.isBossLevel(GameManager.selectedPlanet,zoneID)){
				bossSprite.gameObject.SetActive(true);
				lockedSprite.gameObject.SetActive(false);
			}else {
				lockedSprite.gameObject.SetActive(true);
				bossSprite.gameObject.SetActive(false);
			}
			break;
		case STATE_ENABLED:
			enabledSprite.gameObject.SetActive(true);
			disabledSprite.gameObject.SetActive(false);
			dots.gameObject.SetActive(true);
			if(GameManager.Instance.isBossLevel(GameManager.selectedPlanet,zoneID)){
				bossSprite.gameObject.SetActive(true);
				bossSprite.color=Color.white;
				label.gameObject.SetActive(false);
			}else {
				label.gameObject.SetActive(true);
				bossSprite.gameObject.SetActive(false);
			}
			// Leaving the selected state with anim keeps the highlight visible while its
			// transition leaves. onFinish hides it once that transition is no longer played.
			if(_state==STATE_SELECTED && anim){
				selectedSprite.gameObject.SetActive(true);
				_selectTrans.Leave();
			}else{
				_selectTrans.ResetToBeginning();
				selectedSprite.gameObject.SetActive(false);
			}
			break;
		case STATE_SELECTED:
			enabledSprite.gameObject.SetActive(true);
			disabledSprite.gameObject.SetActive(false);
			selectedSprite.gameObject.SetActive(true);
			dots.gameObject.SetActive(true);
			if(GameManager.Instance.isBossLevel(GameManager.selectedPlanet,zoneID)){
				bossSprite.gameObject.SetActive(true);
				bossSprite.color=Color.white;
				label.gameObject.SetActive(false);
			}else {
				label.gameObject.SetActive(true);
				bossSprite.gameObject.SetActive(false);
			}
			// Without anim, the highlight appears at once at full alpha.
			if(anim){
				_selectTrans.ComeIn();
			}else{
				selectedSprite.alpha=1;
				_selectTrans.SetToEnd();
			}
			break;
		}
		// Written last so the ENABLED branch can test the state being left.
		_state=state;
	}
	
	public void show(){
		_transition.ComeIn();
	}
	public void hide(){
		// Input is cut before the leave starts.
		_collider.enabled=false;
		_transition.Leave();
	}

	public void setToEnd(){
		transform.localScale=Vector3.one;
	}
	public void onFinish(){
		if(!_selectTrans.IsPlayed){
			selectedSprite.gameObject.SetActive(false);
		}
	}
}

public class LevelZones : MonoBehaviour {
	public Vector3 decal;
	public LevelZone[] zones;
	
	private int _change;
	private int _selected=-1;
	private Vector3 _basePos;
	private TweenPosition _position;
	private TransitionWidget _transition;

	void Awake(){
		_basePos=transform.localPosition;
		_position=GetComponent<TweenPosition>();
		_transition=GetComponent<TransitionWidget>();
	}

	public LevelZone currentZone{
		get{
			// -1 means nothing is selected and gives null.
			if(_selected<0)return null;
			return zones[_selected];
		}
	}

	public void show(){
		_transition.SetToEnd();
		// The grid's transition jumps to its end. Each zone is then restored for the current
		// hardness, and the zone from PrefManager.getHigherZone is selected without animation.
		int selectedZone=PrefManager.getHigherZone(GameManager.selectedPlanet,LevelSelectUI.Instance.currentHardness);
		for(int i=0;i<zones.Length;i++){
			zones[i].setHardness(LevelSelectUI.Instance.currentHardness);
			zones[i].refreshState();
			zones[i].show();
			if(i==selectedZone){
				setSelected(i,false);
			}
		}
	}
	
	public void hide(){
		for(int i=0;i<zones.Length;i++){
			zones[i].hide();
		}
	}

	public void setToEnd(){
		for(int i=0;i<zones.Length;i++){
			zones[i].setToEnd();
		}
	}

	public void setActivated(bool b){
		for(int i=0;i<zones.Length;i++){
			zones[i].collider.enabled=b;
		}
	}

	public void onFinish(GameObject obj){
		switch(obj.name){
		// A zone object named "Zone 10" finishing in the played direction reactivates the menu.
		// The grid "Zones" either reactivates it after entering or, after leaving, performs the
		// hardness swap.
		case "Zone 10":
			if(obj.GetComponent<TransitionWidget>().IsPlayed){
				LevelSelectUI.Instance.activate();
			}
			break;
		case "Zones":
			if(_transition.IsPlayed){
				LevelSelectUI.Instance.activate();
				_change=0;
			}else{
				// The grid has left, so the zones are recoloured and re-read for the already
				// updated hardness. The grid then enters from the opposite side: swapHardness(1)
				// used base-decal, and the entry uses base+decal. Finally the hidden button is
				// restored and a zone reselected, and selectZone then triggers the labels' and
				// stars' comeIn.
				refreshHardness();
				_position.from=_basePos+decal*_change;
				_transition.ComeIn();
				LevelSelectUI.Instance.onZoneMiddle(_change);
				setSelected(PrefManager.getHigherZone(GameManager.selectedPlanet,LevelSelectUI.Instance.currentHardness),false);
			}
			break;
		}
	}

	public void clickHandler(int id){
		// Only enabled zones respond. Locked zones and the already selected zone play the wrong
		// sound.
		if(zones[id].state!=LevelZone.STATE_ENABLED){
			SoundManager.Instance.PlaySound("sfx_menu_wrong");
			return;
		}
		SoundManager.Instance.PlaySound("sfx_menu_level");
		setSelected(id,true);
	}

	public void setSelected(int id,bool anim){
		// The old selection drops to enabled only when it differs from id, so reselecting the same
		// zone keeps it selected.
		if(_selected>=0 && zones[_selected].state==LevelZone.STATE_SELECTED && _selected!=id){
			zones[_selected].setState(LevelZone.STATE_ENABLED,anim);
		}
		_selected=id;
		// id may be -1, which clears the selection in GameManager and LevelSelectUI and skips
		// setState.
		GameManager.selectedZone=id;
		LevelSelectUI.Instance.selectZone(id);
		if(id>=0){
			zones[id].setState(LevelZone.STATE_SELECTED,anim);
		}
	}

	public void swapHardness(int dir){
		_position.from=_basePos-decal*dir;
		_transition.Leave();
		// Remembered so onFinish can re-enter from the side opposite base-decal*dir.
		_change=dir;
		GameManager.selectedHardness+=dir;
		SoundManager.Instance.PlaySound("sfx_menu_scroll");
	}

	public void refreshHardness(){
		for(int i=0;i<zones.Length;i++){
			zones[i].setHardness(LevelSelectUI.Instance.currentHardness);
			zones[i].refreshState();
		}
	}

	public void refreshState(){
		for(int i=0;i<zones.Length;i++){
			zones[i].refreshState();
		}
	}
}

public class ZoneDots:MonoBehaviour{
	public string spriteOff;
	public string spriteOn;
	public UISprite[] dots;

	private int _value;

	void Awake(){
		reinit();
	}

	/// <summary>
	/// Awake turns every dot to spriteOff.
	/// </summary>
	public void reinit(){
		for(int i=0;i<dots.Length;i++){
			dots[i].spriteName=spriteOff;
		}
	}

	public void setColors(Color color){
		for(int i=0;i<dots.Length;i++){
			dots[i].color=color;
		}
	}

	public int value{
		get{
			return _value;
		}
		// Lights the first value dots with spriteOn and sets the rest to spriteOff. Value 2 on
		// three dots gives on, on, off, and any value above the count lights all of them.
		set{
			_value=value;
			for(int i=0;i<dots.Length;i++){
				setDotEnabled(i,i<value);
			}
		}
	}

	private void setDotEnabled(int id,bool b){
		dots[id].spriteName=b?spriteOn:spriteOff;
	}
}
