/*
 * Runs a multi-phase boss. Start caches components and the drifter's default movement lists, then
 * enters the first phase. Each Update advances timers in music time and moves to the next phase
 * when the phase time limit passes or health falls to the next phase's threshold. It also fires a
 * weighted-random core pattern whenever the phase cooldown elapses. NextPhase applies a phase's
 * patterns, limbs, fade, vulnerability, effects, music, scrolling and movements, and a scroll
 * reaching its block also calls it. Core and limb hits drain one shared HP pool, and reaching zero
 * ends the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss : MonoBehaviour, IColoredElement
{
    /// <summary>
    /// Current HP. Start copies it as the base, so phase health thresholds are fractions of the
    /// starting value.
    /// </summary>
    [ReflectionGUIField]
    public float HpPool;
    /// <summary>
    /// Entered in list order, and the index stops at the last entry.
    /// </summary>
    [ReflectionGUIField]
    public List<BossPhase> Phases;

    private float _base_hp_pool;
    private List<BossLimb> _active_limbs;
    /// <summary>
    /// Start sets this to -1 so the first NextPhase lands on index 0.
    /// </summary>
    private int _current_phase_index;
    /// <summary>
    /// Null when the current phase has no core patterns, which makes SelectPattern return null.
    /// </summary>
    private BallBagRandom _core_patterns_random;
    /// <summary>
    /// Both timers count music time and are reset by NextPhase.
    /// </summary>
    private float _time_since_last_pattern;
    private float _time_since_last_phase;

    private SpriteRenderer _sprite_renderer;
    private SpriteFade _sprite_fade;
    private Collider2D _collider;
    private Blink _blink;
    private Drifter _drifter;
    /// <summary>
    /// These are references to the drifter's own lists taken in Start. NextPhase compares them by
    /// reference to tell whether a phase sequence has replaced them.
    /// </summary>
    private List<Movement> _default_movements;
    private List<bool> _default_can_fire;
    private List<int> _default_loops;

    public Boss()
    {
    }

    public BossPhase CurrentPhase { get { return Phases[_current_phase_index]; } }

    private void Awake()
    {
    }

    /// <summary>
    /// Pauses the level timeline while the boss is active and registers it as the director's
    /// current boss. A phase with ResumeTimeLine, or the explosion, resumes the timeline.
    /// </summary>
    private void OnEnable()
    {

        Director.Instance.pauseTimeline();
        Director.Instance.currentBoss = this;
    }

    /// <summary>
    /// Disabling the boss destroys its GameObject.
    /// </summary>
    private void OnDisable()
    {
        Destroy(this.gameObject);
    }

    // Use this for initialization
    private void Start ()
    {
	    _sprite_renderer = GetComponentInChildren< SpriteRenderer >();
        _sprite_fade = GetComponent<SpriteFade>();
	    _collider = GetComponent<Collider2D>();
	    _blink = new Blink(this, 0.1f, Color.black);
        
	    _base_hp_pool = HpPool;
	    _current_phase_index = -1;
	    _active_limbs = new List<BossLimb>();
	    _drifter = GetComponent<Drifter>();
        _default_movements = _drifter.Movements;
        _default_can_fire = _drifter.MovementsCanFire;
        _default_loops = _drifter.Loops;

	    // Must come after the lines above, because NextPhase uses the collider, fade, drifter and
	    // cached default lists.
	    NextPhase();
	}
	
	// Update is called once per frame
	private void Update ()
	{
	    // Music time: at 120 BPM one real second of unscaled play adds 2 to each timer.
	    _time_since_last_pattern  += TimeHelper.Instance.MusicDeltaTime;
        _time_since_last_phase    += TimeHelper.Instance.MusicDeltaTime;

	    // Revert to next time based phase
        if (CurrentPhase.TimeLimit > 0f && _time_since_last_phase > CurrentPhase.TimeLimit)
        {
            NextPhase();
        }

	    // Revert to next health based phase
        if (_current_phase_index + 1 < Phases.Count && Phases[_current_phase_index + 1].HealthThreshold != CurrentPhase.HealthThreshold)
        {
            // Approximately lets a threshold equal to the ratio count as reached despite float
            // rounding.
            if (Phases[_current_phase_index + 1].HealthThreshold > (HpPool / _base_hp_pool) ||
                Mathf.Approximately(Phases[_current_phase_index + 1].HealthThreshold, HpPool / _base_hp_pool))
            {
                NextPhase();
            }
        }

        // Check for time to fire core attack
        if(_time_since_last_pattern > CurrentPhase.CoreFireCooldown)
        {
            // Reset timer
            _time_since_last_pattern = 0;
            var pattern = SelectPattern();
            if (pattern != null)
            {
                // The pattern comes from the pool. It follows the boss's drifter in direction or
                // position only where the pattern's own drifter reports that it is parented.
                Drifter d = Pool.Instance.GetInstance(pattern.GetComponent<PooledGameobject>()).GetComponent<Drifter>();
                d.transform.position = transform.position;
                d.ParentingAngleOffset = 0f;
                d.DirectionParent = d.IsDirectionParented() ? _drifter : null;
                d.PositionParent = d.IsPositionParented() ? _drifter : null;
                d.InitializeParentData();
            }
        }
	}

    /// <summary>
    /// Callback handed to Scrolling.ReachBlock, so the phase advances once the scroll reaches the
    /// phase's target block.
    /// </summary>
    private void ScrollEnded()
    {        
         NextPhase();        
    }

    public delegate void ScrollEndedDelegate();

    private void NextPhase()
    {
        _time_since_last_phase = 0f;
        // Clamped, so on the last phase this re-enters the same phase and re-runs everything
        // below, spawning its limbs again.
        _current_phase_index = Mathf.Min(Phases.Count - 1, _current_phase_index + 1);

        Debug.Log("To phase " + _current_phase_index + ": " + CurrentPhase.Name);

        // Initialize fire pattern
        _core_patterns_random = null;
        // Builds a weighted bag in which each pattern index is added ProbabilityWeight times.
        // Weights 2 and 1 give picks {0, 0, 1}, and a weight of 0 or less leaves a pattern out.
        if (CurrentPhase.CorePatterns.Count > 0)
        {
            List<int> picks = new List<int>();
            for (int i = 0; i < CurrentPhase.CorePatterns.Count; i++)
            {
                for (int j = 0; j < CurrentPhase.CorePatterns[i].ProbabilityWeight; j++)
                {
                    picks.Add(i);
                }
            }
            _core_patterns_random = new BallBagRandom(picks.ToArray(), 3);
        }
	    // Infinity makes the first Update after the switch fire a pattern at once.
	    _time_since_last_pattern = Mathf.Infinity;

        // Limbs
        for (int i = 0; i < CurrentPhase.LimbSpawns.Count; i++)
        {
            // Limbs from earlier phases stay in _active_limbs, and all of them are disposed on
            // death, skipping entries that are null.
            BossLimb l = Pool.Instance.GetInstance(CurrentPhase.LimbSpawns[i].Limb.GetComponent<PooledGameobject>()).GetComponent<BossLimb>();
            l.transform.position = transform.position + (Vector3) CurrentPhase.LimbSpawns[i].RelativePosition;
            Drifter d = l.GetComponent<Drifter>();
            d.ParentingAngleOffset = 0f;
            d.DirectionParent = d.IsDirectionParented() ? _drifter : null;
            d.PositionParent = d.IsPositionParented() ? _drifter : null;
            d.InitializeParentData();
            l.Init(this);
            _active_limbs.Add(l);
        }

        // FX
        if (CurrentPhase.FadeDuration > 0f && CurrentPhase.FadeIndex > -1)
        {
            _sprite_fade.StartFade(CurrentPhase.FadeIndex, CurrentPhase.FadeDuration);
        }
        // When the core is not vulnerable its collider is off, so BossHitbox receives no triggers
        // and only limb hits drain HP.
        _collider.enabled = CurrentPhase.CoreVulnerable;

        for (int i = 0; i < CurrentPhase.Effects.Count; i++)
        {
            Instantiate(CurrentPhase.Effects[i], transform.position, Quaternion.identity);
        }

        // A missing name, or one the library does not find, leaves the current music playing.
        if (CurrentPhase.Music != null && CurrentPhase.Music != string.Empty)
        {
            var music = MusicLibrary.Instance.GetMusic(CurrentPhase.Music);
            if (music != null)
            {
                MusicSource.Instance.PlayMusic(music);
            }
        }

        if (CurrentPhase.TargetBlock != null)
        {
            Scrolling.Instance.ReachBlock(CurrentPhase.TargetBlock, 4f, CurrentPhase.TargetBlockHeightOffset, ScrollEnded);
        }


        // Movement Sequence
        bool didSetMovements = false;
        // A phase sequence is used only when it has both movements and loops. Otherwise the
        // drifter goes back to the lists cached in Start unless it already holds them. The drifter
        // is re-initialized only when its lists were swapped.
        if (CurrentPhase.MovementSequence.Movements.Count > 0 && CurrentPhase.MovementSequence.Loops.Count > 0)
        {
            _drifter.Movements = CurrentPhase.MovementSequence.Movements;
            _drifter.Loops = CurrentPhase.MovementSequence.Loops;
            didSetMovements = true;
        }
        else if (_drifter.Movements == _default_movements && _drifter.Loops == _default_loops && _drifter.MovementsCanFire == _default_can_fire)
            didSetMovements = false;
        else
        {
            _drifter.Movements = _default_movements;
            _drifter.Loops = _default_loops;
            _drifter.MovementsCanFire = _default_can_fire;
            didSetMovements = true;
        }
        if (didSetMovements)
        {
            _drifter.Initialize();
            _drifter.InitializeParentData();
        }

        // Resumes the timeline paused in OnEnable.
        if (CurrentPhase.ResumeTimeLine)
        {
            Director.Instance.resumeTimeline();
        }
    }

    private Drifter SelectPattern()
    {
        if (_core_patterns_random == null)
        {
            return null;
        }
        return CurrentPhase.CorePatterns[_core_patterns_random.PickValue()].Pattern;
    }


    // IColoredElement interface

    public void SetColor(Color p_color)
    {
        // Unity's equality reports a destroyed component as null, so a call arriving after
        // destruction returns here.
        if (this == null)
        {
            return;
        }
        // Looked up lazily because this can be called before Start has cached the renderer.
        if (_sprite_renderer == null)
        {
            _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        }
        if (_sprite_renderer == null)
        {
            return;
        }
        _sprite_renderer.color = p_color;

    }

    /// <summary>
    /// Falls back to white when there is no child renderer.
    /// </summary>
    public Color GetColor()
    {
        if (_sprite_renderer == null)
        {
            _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        }
        if (_sprite_renderer == null)
        {
            return Color.white;
        }
        return _sprite_renderer.color;
    }

    /// <summary>
    /// Called by BossHitbox. _blink stays null until Start runs.
    /// </summary>
    public void RegisterCoreHit(float p_damage)
    {
        if (_blink != null)
        {
            _blink.PerformBlink();
        }
        RegisterDamage(p_damage);
        SoundManager.Instance.PlaySound("sfx_ingame_ennemietouched1");
    }

    /// <summary>
    /// Called by BossLimbHitbox with damage already capped at the limb's remaining HP, so a limb
    /// never passes more into the pool than it had.
    /// </summary>
    public void RegisterLimbHit(float p_damage)
    {
        _blink.PerformBlink(Color.gray);
        RegisterDamage(p_damage);
    }

    private void RegisterDamage(float p_damage)
    {
     // Scaled by the selected ship's multiplier, then clamped at 0. HpPool 10 hit for 4 with
     // multiplier 3 takes 12 and ends at 0.
     float damageToReceive=  p_damage * ShipSelector.Instance.powerMultiply;
        HpPool = Mathf.Max(0f, HpPool - damageToReceive);

        if (HpPool == 0f)
        {
            for (int i = 0; i < _active_limbs.Count; i++)
            {
                if (_active_limbs[i] != null)
                {
                    _active_limbs[i].GetComponent<PooledGameobject>().Dispose();
                }
            }

            explode();
        }
    }


    private void explode()
    {
        _blink.Dispose();

        #region explosions
        // Random.Range with int arguments excludes the upper bound, so this picks Explosion_1 to
        // Explosion_3.
        PooledGameobject pgo = Pool.Instance.GetInstance("Explosion_" + Random.Range(1,4));
        pgo.transform.position = transform.position;
        pgo.transform.localScale = transform.localScale *10;

        #endregion

        SoundManager.Instance.PlaySound("sfx_ingame_boss_megaexplosion");
        // After the boss returns to the pool, this clears enemies and bullets and resumes the
        // timeline, forcing it active. It also turns off weapons and ship selection and stops the
        // music before spawning the level-end object.
        GetComponent<PooledGameobject>().Dispose();
        Squadron.Instance.removeAllEnemiesShip();
        Squadron.Instance.removeAllEnemiesBullets();
        Director.Instance.resumeTimeline();
        Squadron.Instance.setWeaponEnabled(false);
        InGameUIEventHandler.Instance.ShipSelectEnabled = false;
        Director.Instance.forceActiveState();
        MusicSource.Instance.StopMusics();

        PrefManager.addBossDestroyed();
        Pool.Instance.GetInstance("Level_End_Ship_Going");
    }
}
