/*
 * Drives one boss limb. Boss.NextPhase takes it from the pool and calls Init, which restores its
 * starting HP and builds a weighted pattern bag. Update then fires a random pattern each time its
 * cooldown, scaled by the boss's current phase, elapses. Hits drain the limb's own HP and return
 * the damage actually taken so the boss pool can share it. At zero the limb explodes and returns
 * to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossLimb : MonoBehaviour, IColoredElement
{
    /// <summary>
    /// Awake copies this as the starting value that Init restores on every reuse.
    /// </summary>
    [ReflectionGUIField]
    public float Hp;
    [ReflectionGUIField]
    public float FireCooldown;
    /// <summary>
    /// Body-part limbs are destroyed when disabled.
    /// </summary>
    [ReflectionGUIField]
    public bool isBodyPart;
    [ReflectionGUIField]
    public List<BossPattern> Patterns;

    private float _base_hp;
    private BallBagRandom _core_patterns_random;
	private float _time_since_last_pattern;

    private SpriteRenderer _sprite_renderer;
    private Blink _blink;
    private Drifter _drifter;

    public BossLimb()
    {
    }

    public Boss Boss { get; private set; }
	
    private void Awake()
	{
	    // Awake runs once per instance, so this captures the configured value rather than a
	    // damaged one.
	    _base_hp = Hp;
        _drifter = GetComponent<Drifter>();
	}

    void OnDisable()
    {
        if (isBodyPart)
        {
             Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        _blink = new Blink(this, 0.1f, Color.black);
    }

    /// <summary>
    /// Must be called before the first Update, which reads Boss.CurrentPhase.
    /// </summary>
    public void Init(Boss p_boss)
    {
        Boss = p_boss;
        Hp = _base_hp;

        // Same bag as the boss uses, so weights 1 and 3 give picks {0, 1, 1, 1}.
        if (Patterns.Count > 0)
        {
            List<int> picks = new List<int>();
            for (int i = 0; i < Patterns.Count; i++)
            {
                for (int j = 0; j < Patterns[i].ProbabilityWeight; j++)
                {
                    picks.Add(i);
                }
            }
            _core_patterns_random = new BallBagRandom(picks.ToArray(), 3);
        }
        // Infinity makes the first Update after Init fire at once.
        _time_since_last_pattern = Mathf.Infinity;
    }

    private void Update ()
	{
	    _time_since_last_pattern += TimeHelper.Instance.MusicDeltaTime;
        // The cooldown is in music time. FireCooldown 4 with a phase multiplier of 0.5 fires every
        // 2 beats.
        if (_time_since_last_pattern > FireCooldown * Boss.CurrentPhase.LimbsCooldownMultiplier)
        {
            // Reset timer
            _time_since_last_pattern = 0;
            var pattern = SelectPattern();
            if (pattern != null)
            {
                Drifter d = Pool.Instance.GetInstance(pattern.GetComponent<PooledGameobject>()).GetComponent<Drifter>();
                d.transform.position = transform.position;
                d.ParentingAngleOffset = 0f;
                d.DirectionParent = d.IsDirectionParented() ? _drifter : null;
                d.PositionParent = d.IsPositionParented() ? _drifter : null;
                d.InitializeParentData();
            }
        }
    }



    public void SetColor(Color p_color)
    {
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

    private Drifter SelectPattern()
    {
        if (_core_patterns_random == null)
        {
            return null;
        }
        return Patterns[_core_patterns_random.PickValue()].Pattern;
    }

	public float RegisterHit(float p_damage)
	{
        // Computed before the damage is applied. A limb with Hp 3 hit for 5 returns 3, which is
        // all the boss is charged.
        float actual_damage_dealt = Mathf.Min(Hp, p_damage);
	    RegisterDamage(p_damage);
	    _blink.PerformBlink();
	    SoundManager.Instance.PlaySound("sfx_ingame_ennemietouched1");
	    return actual_damage_dealt;
	}

    private void RegisterDamage(float p_damage)
    {
        Hp = Mathf.Max(0f, Hp - p_damage);

        if (Hp == 0f)
        {
            Explode();
        }
    }

    private void Explode()
    {
        PooledGameobject pgo = Pool.Instance.GetInstance("Explosion_" + Random.Range(1, 4));
        pgo.transform.position = transform.position;
        // The explosion is twice the limb's scale, against ten times for the boss.
        pgo.transform.localScale = transform.localScale * 2;

        SoundManager.Instance.PlaySound("sfx_ingame_explosion_boss");
        GetComponent<PooledGameobject>().Dispose();
    }
}
