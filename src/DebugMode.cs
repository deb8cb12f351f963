/*
 * Shows a debug overlay drawn with immediate-mode GUI every frame, with buttons that toggle
 * invincibility shields, player weapons, formation, beat and bar flash tweens, game speed and
 * music, and one that reloads the current scene. Update follows the Director's musical time in
 * quarter beats and restarts the beat or bar tween on each new beat or bar when that flash is
 * enabled. Other code reads the public flags through Instance, which stays null until Awake has
 * run.
 */
using UnityEngine;

/*
 * 	Used to input gameplay debug option that should not be handled inside the game.
 * 
 * 
 * 
 * 
 */

public class DebugMode : MonoBehaviour {

	// ---------------------
	// Members
	// ---------------------
	private const float _minimum_height = 35;

    public bool MusicEnabled = true;
    public bool PlayerWeaponsEnabled;
	public bool FormationEnabled;
	public bool FlashBars;
	public bool FlashBeats;
    public bool FlashQBeats;
    public UITweener TweenBar;
    public UITweener TweenBeat;
    private bool _invinciblity;
	private int _last_qbeat;	
    
   // ---------------------
	// Singleton
	// ---------------------
	private static DebugMode _instance = null;
	public static DebugMode Instance {
		get { return _instance; }
	}

    // ---------------------
    // Gets / Sets
    // ---------------------    
    public bool Invinciblity
    {
        get { return _invinciblity; }
        // Only the main ship can get a shield, and only while invincible and not respawning; if
        // the Director already has a shield, the main ship's shield is left as it is. Every other
        // ship's shield is switched off.
        set
        {
            _invinciblity = value;
            for (int i = 0; i < Squadron.Instance.Ships.Count; ++i)
            {
                if (Squadron.Instance.Ships[i] == Squadron.Instance.MainShipController)
                {
                    bool check = value && !Squadron.Instance.Respawn.respawning;
					if( !Director.Instance.hasShield )
						Squadron.Instance.Ships[i].Shield.gameObject.SetActive(check);  
                }
				else
					Squadron.Instance.Ships[i].Shield.gameObject.SetActive(false);
            }
        }
    }

    // ---------------------
    // Legacy method
    // ---------------------
    void Awake() {
        // Each DebugMode that wakes replaces the previous one as Instance.
        _instance = this;        
    }

	void Update() {
		// Converts time to a quarter-beat index: if QuarterbeatsPerBeat is 4, a time of 2.3 gives
		// 9. The block runs once per new index, so later frames inside the same quarter beat do
		// nothing.
		if( (int) ( Director.Instance.Time * MusicalTime.QuarterbeatsPerBeat ) > _last_qbeat ) {
			_last_qbeat = (int) ( Director.Instance.Time * MusicalTime.QuarterbeatsPerBeat );
		
			// Start feeback flash
			if( FlashBeats && _last_qbeat % MusicalTime.QuarterbeatsPerBeat == 0 ) {
				// Resetting before playing restarts the flash even if the previous one has not
				// finished.
				TweenBeat.ResetToBeginning();
				TweenBeat.PlayForward();
			}
			// A bar starts every QuarterbeatsPerBeat × BeatsPerBar quarter beats, so 16 with 4 per
			// beat and 4 beats per bar.
			if( FlashBars && _last_qbeat % ( MusicalTime.QuarterbeatsPerBeat * MusicalTime.BeatsPerBar ) == 0 ) {
				TweenBar.ResetToBeginning();
				TweenBar.PlayForward();
			}
		}
    }

    // ---------------------
    // GUI
    // ---------------------	
	void OnGUI() {
        // GUI options are layed out in parallel horizontal alignment
		GUILayout.BeginVertical();

		// first
		GUILayout.BeginHorizontal();
		GUILayout.Box( "FPS: " + FpsCounter.Instance.Fps.ToString("F2") + "\nTimescale: " + Time.timeScale.ToString("F2"), GUILayout.Height( _minimum_height ) );
		GUILayout.Box( "Bar / beat\n" + MusicalTime.GetBars( Director.Instance.Time ) + " / " + MusicalTime.GetBeats( Director.Instance.Time ), GUILayout.Height( _minimum_height ) );
		GUILayout.EndHorizontal();

		// second
		GUILayout.BeginHorizontal();	
        // The toggle goes through the property so that the shields update on the same click.
        if (GUILayout.Button("Invincibility: " + (Invinciblity ? "on" : "off"), GUILayout.Height(_minimum_height))) {
            Invinciblity = !Invinciblity;
		}
        if (GUILayout.Button("Weapons: " + (PlayerWeaponsEnabled ? "on" : "off"), GUILayout.Height(_minimum_height))) {
            PlayerWeaponsEnabled = !PlayerWeaponsEnabled;
			// When enabling, only the main ship gets its preferred weapon back; every other ship,
			// and every ship when disabling, has its weapons turned off.
			for (int i  = 0; i < Squadron.Instance.Ships.Count; i++) {
            	if (PlayerWeaponsEnabled && Squadron.Instance.MainShipController == Squadron.Instance.Ships[i]) {
					Squadron.Instance.Ships[i].ActiveMode.EnablePreferredWeapon();
				}
				else {
					Squadron.Instance.Ships[i].ActiveMode.DisableWeapons();				
				}
			}
        }

		// Change slide formation 
        if (GUILayout.Button("Formation: " + (FormationEnabled ? "on" : "off"), GUILayout.Height(_minimum_height))) {
            FormationEnabled = !FormationEnabled;
		}	

		if (GUILayout.Button("Reset Game", GUILayout.Height(_minimum_height))) {
			// Reloads the scene that is loaded now, which restarts the game.
			Application.LoadLevel( Application.loadedLevel );
		}
        GUILayout.EndHorizontal();
	
	
		// third
		GUILayout.BeginHorizontal();	
		if (GUILayout.Button("Flash Bars: " + (FlashBars ? "on" : "off"), GUILayout.Height(_minimum_height))) {
			FlashBars = !FlashBars;
		}
		if (GUILayout.Button("Flash Beats: " + (FlashBeats ? "on" : "off"), GUILayout.Height(_minimum_height))) {
			FlashBeats = !FlashBeats;
		}
		if (GUILayout.Button("Speed: x" + (int)TimeHelper.Instance.NormalSpeed, GUILayout.Height(_minimum_height))) {
			// Cycles through 1, 2, 4, 8, 16 and back to 1 using the int-truncated speed; any other
			// value is left unchanged.
			switch( (int)TimeHelper.Instance.NormalSpeed  ) {
			case 1:		TimeHelper.Instance.NormalSpeed = 2;
				break;
			case 2:		TimeHelper.Instance.NormalSpeed = 4;
				break;
			case 4:		TimeHelper.Instance.NormalSpeed = 8;
				break;
			case 8:		TimeHelper.Instance.NormalSpeed = 16;
				break;
			case 16:	TimeHelper.Instance.NormalSpeed = 1;
				break;
			}
            TimeHelper.Instance.DisableSlow(AnimationSystem.transition_slow_off_step_per_second);
		}
		GUILayout.EndHorizontal();

		// fourth
		GUILayout.BeginHorizontal();
        if (GUILayout.Button("Play Music: " + (MusicEnabled?"on":"off"), GUILayout.Height(_minimum_height)))
        {
            MusicEnabled = !MusicEnabled;
            if (!MusicEnabled)
            {
                MusicSource.Instance.StopMusics();
            }
            else
            {
                MusicSource.Instance.StartDefaultMusic();
            }
		}
		GUILayout.EndHorizontal();

		GUILayout.Label( "Press Back to hide/show" );
		
		GUILayout.EndVertical();
    }
}
