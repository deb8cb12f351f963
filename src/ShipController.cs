/*
 * Switches one player ship between player control, swap transition, formation and out of play by
 * toggling its hitbox, renderer layering, weapons and the ActiveShip and FormationShip components
 * that Awake caches. It also chooses which child ship model is visible, and it resets a ship to a
 * starting state at y -300 in formation. IsProjectionOOB tests whether moving the ship by an
 * offset would push its bounds box outside GameBounds.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * A ShipController is a class gathering all the components needed to have a
 * playable ship. The player needs one controller per ship he has access to;
 * (This would not be the case if the game was not authorizing switching ship.	
 * For example, in the game P1941, the player has only one ship with 4 weapons
 * available and his ship only grows in the level.)
 */
public class ShipController : CachedMonoBehaviour
{
	/// <summary>
	/// Sorting order given to every listed renderer: 1 while the ship is drawn on top (controlled
	/// or in transition), 0 otherwise.
	/// </summary>
	const int _top_sorting_order = 1;
	const int _normal_sorting_order = 0;
	
	
	/// <summary>
	/// These z values go with the sorting orders; SetRendererOnTop moves the renderer object to z
	/// 100 when on top and to z 150 otherwise.
	/// </summary>
	const int _top_z_position = 100;
	const int _normal_z_position = 150;
	
	//
	// Enum
	//
	public enum SHIP_MODE : int
	{
		PLAYER_CONTROLLED = 0,
		/// <summary>
		/// The ship is drawn on top but moved by FormationMode, with no hitbox or weapons, while it
		/// travels to the main position during a swap.
		/// </summary>
		PLAYER_CONTROLLED_TRANSITION,
		FORMATION,
		OUT
	}

    public PlayerShield Shield;
    public PlayerGrazebox Graze;
    public BoxCollider2D ColliderBounds;
    public Lean ShipLean;

    /// <summary>
    /// Holds the corner currently being tested in IsProjectionOOB.
    /// </summary>
    private Vector2 _bounds_check = Vector2.zero;

    //
    // Can have several ship pieces to be enabled depending on mode
    //
    public List<RendererSortingOrder> ShipRendererSortingOrders;
    public GameObject GameobjectRenderer;
    public List<GameObject> ShipModels;

    /// <summary>
    /// Index into ShipModels of the visible model; SetActiveShipModel changes it only when its
    /// index matches an entry.
    /// </summary>
    int _currentShip = 0;

    private Collider2D _collider;
    private Renderer _hitbox_renderer;

    //
    // Main properties
    //
    public SHIP_MODE CurrentMode { get; private set; }
    
    //
    // Modes for current ship
    //
    public ActiveShip ActiveMode { get; private set; }
    public FormationShip FormationMode { get; private set; }

    public ShipModel currentShip {
        // Looks up the component again on every access.
        get { return ShipModels[_currentShip].GetComponent<ShipModel>(); }
    }

    public bool hitboxVisible {
        // Reflects the collider flag that SetHitbox toggles together with the hitbox renderer
        // object.
        get { return _collider.enabled; }
    }

	//
	// Various setup
	//
    protected override void Awake()
    {
        base.Awake();

        // Kept disabled so it takes part in no collision. IsProjectionOOB reads only its place
        // and size, as a disabled collider reports empty bounds.
        ColliderBounds.enabled = false;

        _collider = GetComponentInChildren<Collider2D>();
        // The hitbox may have no renderer; SetHitbox checks for null before using it.
        _hitbox_renderer = _collider.gameObject.GetComponent<Renderer>();
		
		ActiveMode = GetComponent<ActiveShip>();
		FormationMode = GetComponent<FormationShip>();
    }
    
    public void ResetGraze() {
        Graze.reset();
    }

    public void SetShipMode(SHIP_MODE p_mode)
    {
        // CurrentMode is recorded before the switch, so a value outside the four cases is stored
        // but changes nothing else.
        CurrentMode = p_mode;

        // ActiveMode and FormationMode are never both enabled: controlled mode uses ActiveMode,
        // transition and formation use FormationMode, and OUT disables both.
        switch (p_mode)
        {
            case SHIP_MODE.PLAYER_CONTROLLED:
                SetHitbox(true);
                // This goes through Squadron's main controller, which SetActiveShip assigns to
                // this ship before calling here. The shield is restored without its animation.
                if (Director.Instance.hasShield) {
                    Squadron.Instance.MainShipController.Shield.setActive(true, false);
                }
                
				SetRendererOnTop(true);
				
                SetRendererEnabled(true);

                // Weapons are enabled before ActiveMode is turned on.
                ActiveMode.EnablePreferredWeapon();
                
                ActiveMode.enabled = true;
                FormationMode.enabled = false;
                break;
			case SHIP_MODE.PLAYER_CONTROLLED_TRANSITION:
				SetHitbox(false);
				SetRendererOnTop(true);

                SetRendererEnabled(true);

                ActiveMode.DisableWeapons();

                ActiveMode.enabled = false;
                FormationMode.enabled = true;
                break;
            case SHIP_MODE.FORMATION:
                SetHitbox(false);
                SetRendererOnTop(false);
                SetRendererEnabled(true);

                ActiveMode.DisableWeapons();

                ActiveMode.enabled = false;
                FormationMode.enabled = true;
                break;
            // OUT is the only mode that hides the renderer object.
            case SHIP_MODE.OUT:
                SetHitbox(false);
                SetRendererEnabled(false);
				SetRendererOnTop(false);

                ActiveMode.DisableWeapons();

                ActiveMode.enabled = false;
                FormationMode.enabled = false;
                break;
        }
    }

    public bool IsProjectionOOB(Vector2 p_position_offset)
    {
        // The box is centred on the bounds collider's world centre plus the offset, and uses the
        // collider's local size, so transform scale is not applied.
        Bounds projected_bounds = new Bounds( ColliderBounds.transform.TransformPoint(ColliderBounds.offset) + (Vector3)p_position_offset, ColliderBounds.size );
        
		// Checking all 4 corners
		for (int index_x = 0; index_x < 2; index_x++)
		{
			for (int index_y = 0; index_y < 2; index_y++)
			{
				// Index 0 selects min and index 1 selects max on each axis, which gives the four
				// corners.
				_bounds_check.Set( index_x % 2 == 0 ? projected_bounds.min[0] : projected_bounds.max[0],
					index_y % 2 == 0 ? projected_bounds.min[1] : projected_bounds.max[1] );
				
				// A single corner outside the border is enough to report out of bounds.
				if (!GameBounds.Instance.GameBorderBounds.Contains(_bounds_check))
					return true;
			}
		}
		
		// False only when all four corners lie inside.
		return false;
    }
	
    public void SetActiveShipModel(int p_index)
    {
        for (int i = 0; i < ShipModels.Count; i++)
        {
            // Every model except the matching one is turned off. An index with no match, such as
            // -1, hides them all and leaves _currentShip unchanged.
            ShipModels[i].SetActive(p_index == i);
			if (p_index == i) {
				_currentShip = i;
			}
        }
    }

    public void resetShips(int id) {
        // The weapon level goes to 0 before the model switch, and every model is reset to level 0,
        // not just the visible one.
        ActiveMode.currentWeapon.setLevel(0);
        SetActiveShipModel(id);
        ResetGraze();
        for (int i = 0; i < ShipModels.Count; i++) {
            ShipModels[i].GetComponent<ShipModel>().setLevel(0);
        }
        // Only the world y changes; x is kept.
        Vector2 p = transform.position;
        p.y = -300f;
        this.transform.position = p;
        SetShipMode(SHIP_MODE.FORMATION);
        ShipLean.reset();
    }

    public void SetRendererEnabled(bool p_enabled) {
        GameobjectRenderer.SetActive(p_enabled);
    }

    public void SetHitbox(bool p_enabled) {
        _collider.enabled = p_enabled;
        // Without a hitbox renderer, only the collider flag changes.
        if (_hitbox_renderer != null) {
            _hitbox_renderer.gameObject.SetActive(p_enabled);
        }
    }

    private void SetRendererOnTop(bool p_on_top) {
        for (int index_renderer = 0; index_renderer < ShipRendererSortingOrders.Count; index_renderer++)
        {
            // Each entry gets its new order and then has Apply called.
            ShipRendererSortingOrders[index_renderer].sorting_order = p_on_top ? _top_sorting_order : _normal_sorting_order;
            ShipRendererSortingOrders[index_renderer].Apply();
        }
		
		// Only z changes; the renderer object keeps its world x and y.
		GameobjectRenderer.transform.position = new Vector3(GameobjectRenderer.transform.position.x, GameobjectRenderer.transform.position.y, p_on_top ? _top_z_position : _normal_z_position);
    }
	
}
