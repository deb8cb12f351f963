/*
 * Builds four player ships from one prefab at Start and tracks which one is the main,
 * player-controlled ship; the others are moved into formation around it or off screen. The main
 * ship changes either instantly through SetActiveShip or through Swap, which animates the two
 * ships trading positions and scales. Formation delegates place each follower using a slot list
 * from GetFormationOffsetIndexes, which shifts slots away from whichever side would push the main
 * ship's bounds out of the play area. The remaining methods handle losing the main ship, applying
 * power levels, resets, extra lives and clearing tagged objects from the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * La Squadron regroupe le squad du joueur.
 * Il s'occupe de la construction des vaisseaux et du changement de vaisseau
 * principal.
 */
public class Squadron : CachedMonoBehaviour
{
	
	/// <summary>
	/// Number of ships created in Start and iterated by ExecuteFormation; Ships must already hold
	/// this many entries when ExecuteFormation runs.
	/// </summary>
	private const int _nb_ships = 4;
	
	private const float _ships_distance = 65f;
	
	//
	// Singleton
	//
	private static Squadron _instance = null;
	/// <summary>
	/// Returns the instance stored in Awake, or searches the scene when it is accessed before that;
	/// FindObjectOfType yields null if no Squadron exists.
	/// </summary>
	public static Squadron Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<Squadron>();
			
			return _instance;
		}
	}

	/// <summary>
	/// Static references; removeAllTutos destroys their objects when they are set.
	/// </summary>
	public static TutoSpawner endSpawner = null;
	public static TutoSpawner startSpawner = null;
    // Répartition dans les sous-classes
    public GameObject PrefabShip;

    public int StartShip;
	/// <summary>
	/// Horizontal step between formation slots. A follower in slot n targets n times this along x.
	/// </summary>
	public float ShipDistance = 60f;

    public PlayerRespawn Respawn;

	//
	// Accès aux membres importants
	//
	
	public ActiveShip MainShip
	{ get { return _current_active_player; } }
	
	public ShipController MainShipController
	{
		get { return _current_ship_controller; }
		// Setting the controller also caches its ActiveMode, so MainShip always matches
		// MainShipController.
		private set { _current_ship_controller = value; _current_active_player = _current_ship_controller.ActiveMode; }
	}
	
	/// <summary>
	/// Assigned in Start; null until then.
	/// </summary>
	public List<ShipController> Ships { get; private set; }
	
	#region Variables
	
	private ActiveShip _current_active_player = null;
	private ShipController _current_ship_controller = null;
	
	#endregion
	
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		
		// Keeps an instance the getter may already have found.
		if (_instance == null)
			_instance = this;
	}
	
	private void Start()
	{
        Ships = new List<ShipController>();
        for (int index_ship = 0; index_ship < _nb_ships; index_ship++) {
            GameObject ship_instance = Instantiate(PrefabShip
				, Vector2.zero, Quaternion.identity) as GameObject;
            // Names are zero-padded to two digits, from Ship 00 to Ship 03.
            ship_instance.name = "Ship " + index_ship.ToString("D2");
            ShipController ship_controller = ship_instance.GetComponent<ShipController>();
            
            // Ship i shows model i and prefers weapon i, so one index ties the model and the
            // weapon together.
            ship_controller.SetActiveShipModel(index_ship);
            Ships.Add(ship_controller);
            
            ActiveShip _active_ship = ship_controller.gameObject.GetComponent<ActiveShip>();
            _active_ship.PreferedWeapon = index_ship;
        }
        
        // StartShip must be a valid index into Ships.
        SetActiveShip(StartShip);
        // The tiny duration sends the followers to their off-screen positions almost at once.
        ExecuteFormation(FormationDisperse, 0.01f);
	}
	
	public void SetActiveShip(int p_id)
	{
		SetActiveShip(p_id, false);
	}
	
	public void SetActiveShip(int p_id, bool p_afterDestroy)
	{
		//------------------------------
		// Respawn
		Respawn.cancel();
		
		// Gestion du statut
		MainShipController = Ships[p_id];
		// The main controller is assigned before SetShipMode, so the shield check inside it acts
		// on this ship.
		MainShipController.SetShipMode(ShipController.SHIP_MODE.PLAYER_CONTROLLED);
		
		// Réappartient à la flotte
        MainShipController.transform.parent = this.transform;
		
		// After a destruction the followers keep their parents and modes and the UI highlight is
		// not changed; explodeMainShip does the selector switch and the respawn.
		if(!p_afterDestroy)
		{
			// Les autres vaisseaux formeront autour du principal
			for (int index_ship = 0; index_ship < Ships.Count; index_ship++)
			{
				if (Ships[index_ship] != MainShipController)
				{
                    Ships[index_ship].SetShipMode(ShipController.SHIP_MODE.FORMATION);
                    // Followers become children of the main ship so they move with it.
                    Ships[index_ship].transform.parent = MainShipController.transform;
                    
                    // Followers never show a shield here.
                    Ships[index_ship].Shield.gameObject.SetActive(false);
				} else {
                    // The main ship shows a shield only while debug invincibility is on and no
                    // respawn is running.
                    bool active = DebugMode.Instance.Invinciblity && !Respawn.respawning;
                    Ships[index_ship].Shield.gameObject.SetActive(active);
                }
			}
			
			InGameUIEventHandler.Instance.HighlightShipSelected(p_id);
		}
	}
	
	public void Swap(int p_target)
	{
		// Possible Swap ?
		ShipController old_main_ship_controller = MainShipController;
		ShipController new_main_ship_controller = Ships[p_target];

        // Swapping to the ship that is already main does nothing.
        if (old_main_ship_controller == new_main_ship_controller)
            return;

        // Unhook all ships temporarily, to avoid crashes/ weird scaling bugs during animation, even when parents are updated by animation 
        // (shouldn't be necessary given parent is updated, but clearly doesn't hurt and does fix glitch)
        for (int index_ship = 0; index_ship < Ships.Count; index_ship++)
        {
            // Every ship is parented to the squadron before any move starts, so the positions read
            // next are relative to the squadron.
            Ships[index_ship].transform.parent = this.transform;
        }

        // Old Main Ship becomes Formation
        old_main_ship_controller.SetShipMode(ShipController.SHIP_MODE.FORMATION);
		// The old main ship moves to the new one's position, read before either ship moves, and
		// shrinks over the swap duration.
		old_main_ship_controller.FormationMode.ReachPositionWithinTime(new_main_ship_controller.transform.localPosition, AnimationSystem.transition_swap_duration, true);
        old_main_ship_controller.FormationMode.ChangeScaleWithinTime(AnimationSystem.transition_swap_below_amplitude, AnimationSystem.transition_swap_duration);

        // New Main Ship becomes Player Controlled
        new_main_ship_controller.FormationMode.ReachPositionWithinTime(old_main_ship_controller.transform.localPosition, 0.5f, true, ShipController.SHIP_MODE.PLAYER_CONTROLLED);
        new_main_ship_controller.SetShipMode(ShipController.SHIP_MODE.PLAYER_CONTROLLED_TRANSITION);
		new_main_ship_controller.FormationMode.ChangeScaleWithinTime(AnimationSystem.transition_swap_top_amplitude, AnimationSystem.transition_swap_duration);
        // The main controller switches only after both animations have started, and the followers
        // stay parented to the squadron.
        MainShipController = new_main_ship_controller;

        // UI
        InGameUIEventHandler.Instance.HighlightShipSelected(p_target);

    }

    /// <summary>
    /// Signature shared by FormationRegroup and FormationDisperse: a follower, its order among the
    /// followers, the main ship's transform and an optional duration.
    /// </summary>
    public delegate void Formation(ShipController p_formation_ship, int p_formation_index, Transform p_main_ship, float? p_duration_override = null);
    
    

    public void ExecuteFormation(Formation p_formation, float? p_duration_override = null)
    {

        // Only followers are counted, so slot orders run 0 to 2 and the main ship is skipped.
        int index_formation_ship = 0;
        for (int index_ship = 0; index_ship < _nb_ships; index_ship++)
        {
            if (Ships[index_ship].ActiveMode != MainShip)
            {
                p_formation(Ships[index_ship], index_formation_ship, MainShip.transform, p_duration_override);
                // The mode is set after the delegate runs. For Disperse, the move itself passes
                // OUT as its final argument.
                Ships[index_ship].SetShipMode(ShipController.SHIP_MODE.FORMATION);
                index_formation_ship++;
            }
        }
    }

    public void FormationRegroup(ShipController p_formation_ship, int p_formation_index, Transform p_main_ship, float? p_duration_override = null)
    {
        Vector2 offset = new Vector2(ShipDistance, 0f);
        float p_duration = p_duration_override.HasValue ? p_duration_override.Value : AnimationSystem.transition_in_formation_duration;

        List<int> offsets_indexes = GetFormationOffsetIndexes(offset);
        // A ship that was out is first brought to the main ship's height with its x kept, so it
        // comes back horizontally.
        if (p_formation_ship.CurrentMode == ShipController.SHIP_MODE.OUT) {
            p_formation_ship.transform.position = new Vector2(p_formation_ship.transform.position.x, p_main_ship.transform.position.y);
        }
        p_formation_ship.transform.parent = p_main_ship;
        // The target is the step times the slot value; for example, slot -1 with ShipDistance 60
        // gives (-60, 0).
        p_formation_ship.FormationMode.ReachPositionWithinTime(offset * offsets_indexes[p_formation_index], p_duration, true);
    }

    public void FormationDisperse(ShipController p_formation_ship, int p_formation_index, Transform p_main_ship, float? p_duration_override = null)
    {
        Vector2 offset = new Vector2(ShipDistance, 0f);
        float p_duration = p_duration_override.HasValue ? p_duration_override.Value : AnimationSystem.transition_out_formation_duration;

        List<int> offsets_indexes = GetFormationOffsetIndexes(offset);
        p_formation_ship.transform.parent = this.transform;
        // The start point is the right edge of the play area for positive slots and the left edge
        // otherwise, at the main ship's height. The end lies a further slot offset beyond it; for
        // example, slot -2 with ShipDistance 60 ends 120 units left of the left edge.
        Vector2 start_pos = new Vector2(GameBounds.Instance.GameBorderBounds.center.x + (offsets_indexes[p_formation_index] > 0 ? 1f : -1f) * GameBounds.Instance.GameBorderBounds.extents.x, p_main_ship.transform.position.y);
        Vector2 end_pos = start_pos + offset * offsets_indexes[p_formation_index];
        p_formation_ship.FormationMode.ReachPositionWithinTime(end_pos, p_duration, true, ShipController.SHIP_MODE.OUT);
    }

    private List<int> GetFormationOffsetIndexes(Vector2 p_position_offset)
    {
        return GetFormationOffsetIndexes(p_position_offset, false);
    }

    private List<int> GetFormationOffsetIndexes(Vector2 p_position_offset, bool p_preferred_left)
    {
        // Slots start as 1, 2, 3. The first shift turns them into -1, 1, 2 because 0 is skipped.
        List<int> offsets_indexes = new List<int> { 1, 2, 3 };
        
        // First offset negative if not preferring left
        OffsetFormationIndexes(offsets_indexes, -1);
        
        // Second offset if preferring left
        if (p_preferred_left)
        {
            // Preferring left shifts once more, to -2, -1, 1.
            OffsetFormationIndexes(offsets_indexes, -1);
        }

        // Checking getting out of playground
        int? first_value_found = null;
        // Tests distance 2 and then 1, each on the left and then the right. The last out-of-bounds
        // hit is kept, so the nearest blocked slot wins and the right side wins at equal distance.
        for (int _dist_index = 2; _dist_index > 0; _dist_index--)
        {
            for (int _dir_index = 0; _dir_index < 2; _dir_index++)
            {
                if (MainShipController.IsProjectionOOB(p_position_offset * _dist_index * (_dir_index == 0 ? -1 : 1)))
                {
                    first_value_found = _dist_index * (_dir_index == 0 ? -1 : 1);
                }
            }
        }

        // Shifts away from the blocked slot until it is gone. For example, with 1 blocked, -1, 1,
        // 2 becomes -2, -1, 1 and then -3, -2, -1.
        while (first_value_found != null && offsets_indexes.Contains((int)first_value_found))
        {
            OffsetFormationIndexes(offsets_indexes, -1 * System.Math.Sign((int)first_value_found));
        }


        return offsets_indexes;
    }

    private static void OffsetFormationIndexes(List<int> p_indexes, int p_offset)
    {
        for (int _index = 0; _index < p_indexes.Count; _index++)
        {
            p_indexes[_index] += p_offset;

            // Slot 0 would sit on the main ship itself, so a value that lands on 0 steps once more
            // in the shift direction.
            if (p_indexes[_index] == 0)
            {
                p_indexes[_index] += (int)Mathf.Sign(p_offset);
            }
        }
    }

    // METHODS
    public void setWeaponEnabled(bool b) {
        // The debug flag is written before EnablePreferredWeapon is called, and graze follows the
        // same flag.
        DebugMode.Instance.PlayerWeaponsEnabled = b;
        MainShip.EnablePreferredWeapon();
        setGrazeEnabled(b);
    }

    public void setGrazeEnabled(bool b) {
        // Only the main ship's graze is affected.
        MainShipController.Graze.enabled = b;
    }

    public void updateShipPower() {
        updateShipPower(ShipSelector.Instance.currentSelected);
    }

    public void updateShipPower(int id) {
        // Power is truncated to its integer level, so 1.7 becomes level 1, and that level is
        // applied to both the weapon and the model.
        int value = (int)ShipSelector.Instance.getShipPower(id);
        this.Ships[id].ActiveMode.currentWeapon.setLevel(value);
        this.Ships[id].currentShip.setLevel(value);
    }


    public void explodeMainShip() {
        PlayerInputs.Instance.forceMouseDown();
        Director.Instance.looseShip();
        ShipSelector.Instance.destroyCurrentShip();
        // The shield is hidden without its animation and the held shield flag is cleared.
        _current_ship_controller.Shield.deactivate();
		Director.Instance.hasShield = false;
        // Index -1 matches no model, so every model of the lost ship is hidden.
        _current_ship_controller.SetActiveShipModel(-1);
        _current_ship_controller.SetHitbox(false);
        _current_ship_controller.ResetGraze();
        _current_active_player.DisableWeapons();
        setGrazeEnabled(false);
        var go = Pool.Instance.GetInstance("Player_Explosion");
        // The explosion is placed where the lost ship was, before any switch moves the main ship.
        go.transform.position = _current_active_player.transform.position;
        SoundManager.Instance.PlaySound("sfx_ingame_looslife");
        SoundMaestro.Instance.StopSoundAmbience();
        Game.Instance.shake();
        if (PrefManager.vibrationEnabled) {
            Handheld.Vibrate();
        }
        // A non-negative index means a ship remains. It becomes main without the followers
        // re-forming, the selector switches to it, and the respawn starts.
        int next = ShipSelector.Instance.nextAvailableShip;
        if (next >= 0) {
            this.SetActiveShip(next, true);
            ShipSelector.Instance.switchTo(next);
            Respawn.respawn(false);
        } else {
            // No ship remains and the game ends.
            InGameUIEventHandler.Instance.setActive(false);
            Director.Instance.forceActiveState();
            Director.Instance.isGameEnded = true;
            // A continue offered through an ad needs a retry left, a ready ad and a level that is
            // not a boss level. Otherwise the music stops, the score goes to the leaderboard and
            // the game-over screen opens.
            if (UnityAdsManager.Instance.hasRetryLeft() &&
                UnityEngine.Advertisements.Advertisement.isReady() && !GameManager.Instance.isBossLevel()) {
                PluginScript.Instance.track("unityads/videoready/" + UnityAdsManager.unityAdsRetrys);
                MusicSource.Instance.PauseDefaultMusic();
                ContinueAdsUI.Instance.showContinue();
            } else {
                PluginScript.Instance.track("unityads/novideo/" + UnityAdsManager.unityAdsRetrys);
                MusicSource.Instance.StopMusics();
                LeaderboardManager.submitScore();
                GameOverUI.Instance.showGameOver();
            }
        }
    }

    public void removeAllEnemiesBullets() {
        // Every object with the tag that has a PooledGameobject is returned through Dispose;
        // tagged objects without one are left in place.
        var objs = GameObject.FindGameObjectsWithTag("EnemyBullet");
        for (int i = 0; i < objs.Length; i++) {
            var p = objs[i].GetComponent<PooledGameobject>();
            if (p != null) {
                p.Dispose();
            }
        }
    }

    public void removeAllEnemiesShip() {
        var objs = GameObject.FindGameObjectsWithTag("EnemyShip");
        for (int i = 0; i < objs.Length; i++) {
            var p = objs[i].GetComponent<PooledGameobject>();
            if (p != null) {
                p.Dispose();
            }
        }
    }

    public void removeAllCollectibles() {
        var objs = GameObject.FindGameObjectsWithTag("Collectible");
        for (int i = 0; i < objs.Length; i++) {
            var p = objs[i].GetComponent<PooledGameobject>();
            if (p != null) {
                p.Dispose();
            }
        }
    }
	
	public void removeAllTutos() {
        // Tutorial objects are destroyed outright rather than disposed, and so are the two static
        // spawners.
        var objs = GameObject.FindGameObjectsWithTag("Tuto");
        for (int i = 0; i < objs.Length; i++) {
            var p = objs[i].GetComponent<PooledGameobject>();
            if (p != null) {
                Destroy(p.gameObject);
            }
        }
        if(startSpawner != null)
            Destroy(startSpawner.gameObject);
        if(endSpawner != null)
            Destroy(endSpawner.gameObject);
    }

    public void removeAllFriendlyBullets() {
        var objs = GameObject.FindGameObjectsWithTag("FriendlyBullet");
        for (int i = 0; i < objs.Length; i++) {
            var p = objs[i].GetComponent<PooledGameobject>();
            if (p != null) {
                p.Dispose();
            }
        }
    }

    public void clearScreen() {
        clearScreen(true);
    }
    public void clearScreen(bool all) {
        removeAllEnemiesBullets();
        // With all set to false, enemy ships stay, but bullets, collectibles and tutorials are
        // still cleared.
        if (all) {
            removeAllEnemiesShip();
        }
        removeAllCollectibles();
        removeAllFriendlyBullets();
		removeAllTutos();
		// The boss warning is left alone when no UI handler instance exists.
		if(InGameUIEventHandler.Instance) {
			InGameUIEventHandler.Instance.removeBossWarning();
		}
    }

    public void explodeAllEnemiesShip() {
        var objs = GameObject.FindGameObjectsWithTag("EnemyShip");
        for (int i = 0; i < objs.Length; i++) {
            var enemy = objs[i].GetComponent<Enemy>();
            // Only tagged objects carrying an Enemy component explode.
            if (enemy != null) {
                enemy.Explode();
            }
        }
    }

    public void LaunchMegaBomb() {
        // The next mouse-up runs releaseMouse, which removes this subscription and forces the
        // mouse-down state.
        PlayerInputs.Instance.InputInterpreter.SubscribeMouseUp(releaseMouse);
        var go = Pool.Instance.GetInstance("Bomb_Explosion");
        // Each bomb explosion gets a random rotation.
        go.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
        go.transform.position = _current_active_player.transform.position;

        SoundManager.Instance.PlaySound("sfx_ingame_bomb");
        SoundManager.Instance.PlaySound("sfx_ingame_explosion_large");
        AchievementManager.submitAchievement("com.renrivan.game.Squadron.Kaboom");
    }

    private void releaseMouse(Vector2 v) {
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseUp(releaseMouse);
        PlayerInputs.Instance.forceMouseDown(true);
    }

    public void resetAllShips() {
        Debug.Log("reset all ships");
        for (int i = 0; i < Ships.Count; i++) {
            resetShip(i);
        }
        // Ships are reset one by one first, then the selector's records for all of them.
        ShipSelector.Instance.resetAllShips();
    }

    public void resetShip(int id) {
        // resetShips already sets FORMATION. The ship is then parented to the current main ship,
        // and ShipSelector resets its record.
        Ships[id].resetShips(id);
        Ships[id].SetShipMode(ShipController.SHIP_MODE.FORMATION);
        Ships[id].transform.parent = MainShipController.transform;
        ShipSelector.Instance.resetShip(id);
    }

    public void resetMainShip() {
        resetShip(ShipSelector.Instance.currentSelected);
    }

    public void addExtraLife() {
        var _extraShip = ShipSelector.Instance.releaseRandomShip(true);
        // A negative index means no ship could be released, so nothing changes.
        if (_extraShip < 0) {
            return;
        }

        Ships[_extraShip].resetShips(_extraShip);
        updateShipPower(_extraShip);

        Ships[_extraShip].SetShipMode(ShipController.SHIP_MODE.FORMATION);
        Ships[_extraShip].transform.parent = MainShipController.transform;
        // The renderer is hidden after the mode change that had enabled it, so the added ship
        // stays invisible until another mode change.
        Ships[_extraShip].SetRendererEnabled(false);
    }
	
	/// <summary>
	/// Called by PlayerShield when its disappear animation ends. Clears debug invincibility and the
	/// held shield flag.
	/// </summary>
	public void EndOfShieldAnim()
	{
		DebugMode.Instance.Invinciblity = false;
		Director.Instance.hasShield = false;
	}
}
