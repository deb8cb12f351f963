/*
 * Runs the level-select menu: a fader backdrop, zone buttons, hardness labels and stars, switched
 * by buttons or a horizontal swipe. Changing hardness deactivates the menu, sends zones, labels
 * and stars leaving and updates _currentHardness at once. LevelZones then brings everything back
 * through onZoneMiddle and selectZone and reactivates the menu. Fader transitions end in
 * onFaderFinish, which either shows the menus, returns to world select, or starts loading the
 * game. Other menu parts read the current hardness and zone through Instance.
 */
using UnityEngine;

public class LevelSelectUI : MenuStage {
	public FaderBlack fader;
	public LevelZones zones;
	[Header("Boutons")]
	public MenuButton buttonUp;
	public MenuButton buttonDown;
	public MenuButton buttonBack;
	public MenuButton buttonGo;
	[Header("Labels")]
	public LevelLabels labels;
	[Header("Etoiles")]
	public LevelStars stars;
	
	[Header("Paramètres de Swipe")]
	public float deadZone=5;
	public float cancelMove=2;
	public float maxTimeToSwipe=1;
	public float minDistToSwipe=24;
	public float yMin=0.25f;
	public float yMax=0.85f;
	
	private int _currentHardness;
	private int _currentZone;
	private bool _mouseDown;
	private bool _inDeadZone=true;
	private bool _swiping;
	private bool _maySwipe;
	private float _swipeTime;
	private Vector2 _touchStart;
	private Vector2 _touchOld;
	
	private static LevelSelectUI _instance=null;
	public static LevelSelectUI Instance{
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Registers the instance, then hides the object until show or showForLevels enables it.
	/// </summary>
	public override void Awake() {
		_instance=this;
		gameObject.SetActive(false);
	}

	public void OnEnable(){
		PrefManager.refreshPlanetsData();
		// A negative selected hardness is treated as 0.
		if(GameManager.selectedHardness<0){
			GameManager.selectedHardness=0;
		}
		_currentHardness=GameManager.selectedHardness;
		labels.refresh(_currentHardness);
	}

	public override void Update(){
		base.Update();
		if(!_activated)return;

		// A press counts only inside the band yMin..yMax of the screen height. At 1000 px tall, a
		// press at y=200 gives 0.2 and is ignored.
		if (Input.GetMouseButtonDown(0)){
			_touchStart=Input.mousePosition;
			float posY=Input.mousePosition.y/Screen.height;
			if(posY<yMin || posY>yMax)return;
			_touchOld=_touchStart;
			_mouseDown=true;
			_inDeadZone=true;
			_maySwipe=true;
			_swiping=false;
		}
		
		if (_mouseDown) {
			Vector2 screenTouch=Input.mousePosition;
			float moveTouch=Mathf.Abs(screenTouch.x-_touchStart.x);
			// Timing starts only once the horizontal offset from the start exceeds deadZone. After
			// that, drifting back within cancelMove of the start forbids the swipe.
			if(_inDeadZone){
				if(moveTouch>deadZone){
					_inDeadZone=false;
					_swipeTime=Time.time;
				}
			}else if(moveTouch<cancelMove){
				_maySwipe=false;
			}
			_touchOld=screenTouch;
		}
		
		if (Input.GetMouseButtonUp(0) && _mouseDown){
			_mouseDown=false;
			Vector2 touchFinal=Input.mousePosition;
			float distX=Mathf.Abs(touchFinal.x-_touchStart.x);
			float timeDiff=Time.time-_swipeTime;
			// A swipe needs all three conditions. It must not have been cancelled, it must be
			// released within maxTimeToSwipe seconds of leaving the dead zone, and it must span at
			// least minDistToSwipe px horizontally. With the defaults, 30 px in 0.4 s passes and
			// 20 px fails.
			if(_maySwipe && timeDiff<=maxTimeToSwipe && distX>=minDistToSwipe){
				int dir=(int)Mathf.Sign(touchFinal.x-_touchStart.x);
				// A rightward swipe (1) lowers hardness unless it is already 0. A leftward swipe
				// (-1) raises it unless it is already 3.
				switch(dir){
				case 1:
					if(_currentHardness>0)
						nextHardness();
					break;
				case -1:
					if(_currentHardness<3)
						previousHardness();
					break;
				}
				_swiping=true;
			}
		}
	}
	
	public int currentHardness {
		get {
			return _currentHardness;
		}
	}
	public int currentZone {
		get {
			return _currentZone;
		}
	}
	
	// Affiche le menu
	public override void show(){
		gameObject.SetActive(true);
		fader.show();
	}
	
	// Cache le menu
	public override void hide(){
		fader.hide();
	}
	
	// Change de menu par l'avant
	public override void nextStage(bool back=false,bool moveBG=true){
		base.nextStage(back,moveBG);
	}
	// Change de menu par l'arrière
	public override void previousStage(bool back=false,bool moveBG=true){
		base.previousStage(back,moveBG);
	}

	public void showMenus(){
		zones.show();
		// The up and down buttons appear only where a lower or higher hardness exists.
		if(_currentHardness>0)
			buttonUp.show();
		if(_currentHardness<3)
			buttonDown.show();
		labels.show();
		stars.show();
		buttonGo.show();
	}
	public void hideMenus(){
		zones.hide();
		buttonUp.hide();
		buttonDown.hide();
		labels.hide();
		stars.hide();
		buttonGo.hide();
	}
	public void showForLevels(){
		gameObject.SetActive(true);
		_currentHardness=GameManager.selectedHardness;
		_currentZone=GameManager.selectedZone;
		show();
		buttonBack.show();
	}

	override protected void setActivated(bool active){
		base.setActivated(active);
		buttonUp.setEnabled(active);
		buttonDown.setEnabled(active);
		buttonGo.setActive(active);
		buttonBack.setEnabled(active);
		zones.setActivated(active);
	}
	
	override public void clickHandler(MenuButton button){
		if(!_activated)return;
		switch(button.type){
		case MenuButton.ButtonType.ZONE_UP:
			nextHardness();
			break;
		case MenuButton.ButtonType.ZONE_DOWN:
			previousHardness();
			break;
		case MenuButton.ButtonType.ZONE_GO:
			// Starting requires a selected zone. With none (-1), the click does nothing.
			if(GameManager.selectedZone>=0){
				PluginScript.Instance.track("zone/select/"+GameManager.HARDNESS[_currentHardness]+"/"+GameManager.selectedPlanet+"-"+(_currentZone+1));
				deactivate();
				SoundManager.Instance.PlaySound("sfx_menu_click");
				gotoGame();
			}
			break;
		case MenuButton.ButtonType.COMMON_BACK:
			SoundManager.Instance.PlaySound("sfx_menu_back");
			back();
			break;
		}
	}
	private void nextHardness(){
		// Stays deactivated until LevelZones finishes bringing the zones back and calls activate.
		deactivate();
		zones.swapHardness(1);
		labels.next();
		stars.next();
		// Adding 3 mod 4 subtracts one, so 2 becomes 1. At 0 no lower hardness exists, so the up
		// button hides.
		_currentHardness=(_currentHardness+3)%4;
		if(_currentHardness==0)
			buttonUp.hide();
	}
	private void previousHardness(){
		deactivate();
		zones.swapHardness(-1);
		labels.previous();
		stars.previous();
		// Adding 1 mod 4 turns 1 into 2. At 3 the down button hides.
		_currentHardness=(_currentHardness+1)%4;
		if (_currentHardness==3)
			buttonDown.hide();
	}
	
	public override void back(){
		if (_activated) {
			base.back();
			PluginScript.Instance.track("zone/back");
			hideMenus();
			hide();
		}
	}

	// Appellé par le script général de transition
	public override void onFinish(){
		base.onFinish();
	}

	public void onFaderFinish(){
		// After show, the menus come in. After hide (not closed), control returns to world select
		// and this menu is disabled. After close from gotoGame, the loading screen opens for the
		// game.
		if(fader.IsPlayed){
			showMenus();
		}else if(!fader.isClosed){
			WorldSelectUI.Instance.showMenus();
			gameObject.SetActive(false);
		}else{
			WorldSelectUI.Instance.gameObject.SetActive(false);
			LoadingMenuUI.Instance.show(LoadingUI.NextScene.Game);
			PluginScript.Instance.hidePub(0);
		}
	}

	/// <summary>
	/// After a lower hardness (dir 1) the down button reappears, and after a higher one (dir -1)
	/// the up button does.
	/// </summary>
	public void onZoneMiddle(int dir){
		if(_currentHardness>=0 && dir<0)
			buttonUp.show();
		if(_currentHardness<3 && dir>0)
			buttonDown.show();
	}
	
	public void onMenuFinish(){
	}
	
	public void selectZone(int zoneId){
		_currentZone=zoneId;
		GameManager.selectedZone=zoneId;
		labels.refreshZoneLabel();
		labels.refreshScoreLabel();
		// comeIn acts only after a hardness change, so a plain zone click just refreshes text.
		// With no current zone, the stars are zeroed without animation.
		labels.comeIn();
		if(zones.currentZone!=null){
			stars.setValue(zones.currentZone.stars);
			labels.refreshScoreLabel();
			stars.comeIn();
		}else{
			stars.value=0;
		}
	}

	public void gotoGame(){
		// Hardness and zone are written to GameManager before the fader closes, so they are set
		// when onFaderFinish starts the game load.
		GameManager.selectedHardness=_currentHardness;
		GameManager.selectedZone=_currentZone;
		SoundManager.Instance.StopSoundFadeOut("music_menu",0.5f);
		hideMenus();
		buttonBack.hide();
		fader.close();
	}
}
