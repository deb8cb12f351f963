/*
 * Runs the world-selection menu stage: a PlanetSprite, a SelectBar of points, a LockBar, labels
 * and left, right, select and back buttons, all keyed on the 1-based GameManager.selectedPlanet.
 * Input counts only while _activated. Swipes in Update and the arrow buttons both go through
 * nextPlanet or previousPlanet, which deactivate the stage and start leave animations. Callbacks
 * continue the chain: PlanetSprite.onFinish loads the new texture, calls onPlanetHided for arrows
 * and the lock bar, then re-shows the planet, whose finished ComeIn calls activate again.
 */
using UnityEngine;


public class WorldSelectUI : MenuStage 
{
	private static WorldSelectUI _instance = null;
	public static WorldSelectUI Instance {
		get { return _instance; }
	}


    [Header("Planètes")]
	public PlanetSprite planets;

	public SelectBar selection;

    public LockBar lockBar;


    [Header("Boutons")]
    
    public MenuButton buttonSelect;

    public MenuButton buttonBack;

    public MenuButton buttonLeft;

    public MenuButton buttonRight;


    [Header("Labels")]
    
    public PlanetLabel labels;

    [Header("Noms des Planètes (non Traduis)")]
    public string[] planetsNames;


    private bool _planetInited = false;


    private TransitionWidget _menuTransition;

	#region Swipe
	
	private bool _mouseDown;
	
	private bool _swiping;
	
	
	private bool _maySwipe;
	
	private float _swipeTime;
	
	
	private Vector2 _touchStart;
	
	private Vector2 _touchOld;

    [Header("Paramètres de Swipe")]
	public float deadZone = 5f;

	public float cancelMove = 2f;

	public float maxTimeToSwipe = 1f;
	
	public float minDistToSwipe = 24f;


	public float yMin = 0.25f;

	public float yMax = 0.85f;

	
	private bool _inDeadZone = true;
	
	#endregion

	
	public override void Awake()
	{
		_instance = this;

        // Update and clickHandler return early while this is false.
        _activated = false;

        _menuTransition = buttonSelect.GetComponent<TransitionWidget>();

        buttonBack.OnEnable();

		base.Awake();


		labels.setToEnd();
		
		// The stage starts hidden after setup; activating it later runs OnEnable.
		gameObject.SetActive(false);
	}


    private void OnEnable()
    {
        // Every enable sets the stage transition to its end state and re-reads planet progress
        // before the lock check below.
        _transition.SetToEnd();

        PrefManager.refreshPlanetsData();

        // Values of 0 or below fall back to planet 1, keeping the 1-based indexing in labels and
        // SelectBar in range.
        if (GameManager.selectedPlanet <= 0)
            GameManager.selectedPlanet = 1;

        // The bar and sprite are set only on the first enable; later moves keep them in step
        // through changePlanet and PlanetSprite.onFinish.
        if (!_planetInited)
        {
            selection.setPlanet(GameManager.selectedPlanet);
            planets.setPlanet(GameManager.selectedPlanet);

            _planetInited = true;
        }

        labels.refreshLabels();

        labels.setToEnd();


        if (PrefManager.isPlanetUnlocked(GameManager.selectedPlanet))
            lockBar.resetToBeginning();
        else
            lockBar.setToEnd();

        // Only the first and last planets set arrow states here; for middle planets the arrows
        // keep whatever state they had.
        if (GameManager.selectedPlanet == 1)
        {
            buttonLeft.setToStart();
            buttonRight.setToEnd();
        }

        if (GameManager.selectedPlanet == GameManager.MAX_WORLD)
        {
            buttonLeft.setToEnd();
            buttonRight.setToStart();
        }
    }


	public override void Update()
	{
		base.Update();

        if (!_activated)
            return;
		
		if (Input.GetMouseButtonDown(0))
		{
			_touchStart = Input.mousePosition;

            float y = Input.mousePosition.y / Screen.height;

            Debug.Log("TOUCH POSITION : " + y);

			// On a 1000 px tall screen with the defaults, a press below y 250 or above 850 starts
			// no swipe.
			if( y < yMin || y > yMax)
				return;

			_touchOld = _touchStart;
			
			_mouseDown = true;
			
			_inDeadZone = true;
			
			_maySwipe = true;
			
			_swiping = false;
		}
		
		
		if (_mouseDown)
		{
			Vector2 mouse = Input.mousePosition;
			
			float dist = Mathf.Abs(mouse.x - _touchStart.x);
			
			// The swipe timer starts when the finger first leaves the deadZone, not at press time.
			if (_inDeadZone)
			{
				if (dist > deadZone)
				{
					_inDeadZone = false;
					
					_swipeTime = Time.time;
				}
			}
			else if( dist < cancelMove)
			{
				// Once outside the dead zone, coming back within cancelMove of the start cancels
				// the swipe for this press.
				_maySwipe = false;
			}
			
			
			_touchOld = mouse;
		}
		
		if (Input.GetMouseButtonUp(0) && _mouseDown)
		{
			_mouseDown = false;
			
			Vector2 mouse = Input.mousePosition;
			
			float dist = Mathf.Abs(mouse.x - _touchStart.x);
			
			float timeToSwipe = Time.time - _swipeTime;
			
			
			// With the defaults, a 60 px move released 0.4 s after leaving the dead zone counts as
			// a swipe; a 20 px move or one taking 1.5 s does not.
			if (_maySwipe && timeToSwipe <= maxTimeToSwipe && dist >= minDistToSwipe)
			{
				// A positive x delta (dragging right) selects the previous planet, and a negative
				// one selects the next.
				int dir = (int)Mathf.Sign(mouse.x - _touchStart.x);

                switch (dir)
                {
                    case 1:
                        if (GameManager.selectedPlanet > 1)
                            previousPlanet();
                        break;

                    case -1:
                        if (GameManager.selectedPlanet < GameManager.MAX_WORLD)
                            nextPlanet();
                        break;
                }

                _swiping = true;
			}
		}
	}


    /// <summary>
    /// Leaving this stage hides the back and arrow buttons; on a back navigation, ad slot 0 is
    /// hidden too.
    /// </summary>
    public override void nextStage(bool back, bool moveBG)
    {
        base.nextStage(back, moveBG);

        buttonBack.hide();

		buttonLeft.hide();
		buttonRight.hide();
		
		if( back)
			PluginScript.Instance.hidePub(0);
    }


    public override void previousStage(bool back, bool moveBG)
    {
        base.previousStage(back, moveBG);

		// The back button appears 0.3 s after the stage's position tween delay, and arrows appear
		// only where a neighbour exists.
		buttonBack.show(_position.delay + 0.3f);

		if( GameManager.selectedPlanet > 1)
			buttonLeft.show();
		if( GameManager.selectedPlanet < GameManager.MAX_WORLD)
			buttonRight.show();
    }
	

	public void showMenus()
	{
		labels.show();

		buttonSelect.show();

		if( GameManager.selectedPlanet > 1)
			buttonLeft.show();
		if( GameManager.selectedPlanet < GameManager.MAX_WORLD)
			buttonRight.show();
	}


	public void hideMenus()
	{
		labels.hide();
		
		buttonSelect.hide();
		
		buttonLeft.hide();
		buttonRight.hide();
	}


    /// <summary>
    /// selectedPlanet is incremented before labels.changeName, so the later refreshLabels and
    /// onPlanetHided see the new planet.
    /// </summary>
    private void nextPlanet()
    {
        if (GameManager.selectedPlanet >= GameManager.MAX_WORLD)
            return;

        deactivate();

        if (GameManager.selectedPlanet == 2)
            buttonRight.hide();

        planets.hide(1);

        selection.changePlanet(1);

        background.planetScroll(-1);

        GameManager.selectedPlanet++;

        labels.changeName();
        
    }


    private void previousPlanet()
    {
        if (GameManager.selectedPlanet <= 1)
            return;

        deactivate();

        if (GameManager.selectedPlanet == 2)
            buttonLeft.hide();

        planets.hide(-1);

        selection.changePlanet(-1);

        background.planetScroll(1);

        GameManager.selectedPlanet--;

        labels.changeName();

        // Moving back to an unlocked planet while the lock bar is showing removes the bar and
        // re-enables Select; locking on arrival is handled in onPlanetHided.
        if (PrefManager.isPlanetUnlocked(GameManager.selectedPlanet) && lockBar.gameObject.activeSelf)
        {
            lockBar.hide();
            buttonSelect.setEnabled(true);
        }
    }


    public void showForLevels()
    {
        Debug.Log(GameManager.selectedPlanet);
        // Activating the object runs OnEnable, whose SetToEnd is then overridden by
        // ResetToBeginning; labels and Select also go back to their start states.
        gameObject.SetActive(true);
        _transition.ResetToBeginning();
        planets.setPlanet(GameManager.selectedPlanet);
        labels.setToStart();
        buttonSelect.setToStart();
    }


	protected override void setActivated(bool active)
	{
		base.setActivated(active);

		planets.setActive(active);

        // Select stays inert while the lock bar is active, whatever active says.
        buttonSelect.setActive(active && !lockBar.gameObject.activeSelf);
		buttonBack.setActive(active);

		buttonLeft.setActive(active);
		buttonRight.setActive(active);

	}


	public override void clickHandler(MenuButton button)
	{
		if( !_activated)
			return;

		switch(button.type)
		{
            case MenuButton.ButtonType.WORLD_LEFT:
				SoundManager.Instance.PlaySound("sfx_menu_planet");
                previousPlanet();
                break;

            case MenuButton.ButtonType.WORLD_RIGHT:
				SoundManager.Instance.PlaySound("sfx_menu_planet");
                nextPlanet();
                break;

            case MenuButton.ButtonType.WORLD_PLANET:
			case MenuButton.ButtonType.WORLD_SELECT:

                // The planet sprite opens level selection only for unlocked planets; the Select
                // button skips this check and relies on setActivated and setEnabled keeping it
                // inert while the lock bar shows.
                if (button.type == MenuButton.ButtonType.WORLD_SELECT || PrefManager.isPlanetUnlocked(GameManager.selectedPlanet))
                {
						deactivate();
						
						SoundManager.Instance.PlaySound("sfx_menu_click");
						
						// For planet 3, the tracked path is level/select/planet03.
						PluginScript.Instance.track("level/select/planet" + GameManager.selectedPlanet.ToString("D2"));
						
                        LevelSelectUI.Instance.show();
        
                        hideMenus();
                 }

                break;

            case MenuButton.ButtonType.COMMON_BACK:
				SoundManager.Instance.PlaySound("sfx_menu_back");
                back();
                break;
		}
		
	}


    public override void back()
    {
		// This stage exits through nextStage with back true, which also hides ad slot 0, and Home
		// re-enters through previousStage.
		if(_activated)
		{
			base.back();
			
			PluginScript.Instance.track("level/back");

            nextStage(true, true);
            HomeUI.Instance.previousStage(false, false);
		}
    }


    public override void onFinish()
    {
        // Only a finish with IsPlayed false activates the stage and, unless ads were removed,
        // shows ad slot 0.
        if (!_transition.IsPlayed)
        {
            base.onFinish();

            activate();



            if (!InAppManager.adsRemoved)
                PluginScript.Instance.showPub(0);
        }
    }


    public void onMenuFinish()
    {
        // A finish of the Select button's transition with IsPlayed true reactivates the stage.
        if (_menuTransition.IsPlayed)
        {
            activate();
        }
    }


    /// <summary>
    /// PlanetSprite calls this between leaving and re-entering, after selectedPlanet has already
    /// changed. dir &gt; 0 may re-show Left and dir &lt; 0 may re-show Right; a locked destination
    /// shows the lock bar and disables Select.
    /// </summary>
    public void onPlanetHided(int dir)
    {
        if (GameManager.selectedPlanet > 1 && dir > 0)
            buttonLeft.show();
        if (GameManager.selectedPlanet < GameManager.MAX_WORLD && dir < 0)
            buttonRight.show();

        if (!PrefManager.isPlanetUnlocked(GameManager.selectedPlanet))
        {
            lockBar.show();
            buttonSelect.setEnabled(false);
        }
    }

}
