/*
 * Gives a pooled enemy health, hit handling and death. On each enable its health is set from
 * MaxHealth through GameManager; friendly bullet triggers subtract damage scaled by the ship power
 * multiplier, and reaching zero or below runs Explode, which scores, spawns effects and returns
 * the enemy to the pool. Color reads and writes go either to a per-enemy mesh material built in
 * Awake when Use3dModel is set, or to the first child SpriteRenderer.
 */
using UnityEngine;

public class Enemy : CachedMonoBehaviour, IColoredElement
{

    public enum ExplosionSound
    {
        SMALL_EXPLOSION,
        MEDIUM_EXPLOSION
    }

    public int MaxHealth;
    public bool SpawnPowerUp;
    public bool Use3dModel;

    public Enemy.ExplosionSound explosionSound;

    private float _current_health;
    private Blade _blade;

    /// <summary>
    /// In 3D mode the color is the material's _Color_Mult property; otherwise the child sprite
    /// renderer is looked up lazily, and with none found reads return white and writes do nothing.
    /// </summary>
    protected Color _renderer_color
    {
        get
        {
            if (this.Use3dModel)
            {
                return this._mesh_material.GetColor("_Color_Mult");
            }

            if (this._sprite_renderer == null)
            {
                this._sprite_renderer = this.GetComponentInChildren<SpriteRenderer>();
            }

            if (this._sprite_renderer == null)
            {
                return Color.white;
            }

            return this._sprite_renderer.color;
        }
        set
        {
            if (this.Use3dModel)
            {
                this._mesh_material.SetColor("_Color_Mult", value);
            }
            else
            {
                if (this._sprite_renderer == null)
                {
                    this._sprite_renderer = this.GetComponentInChildren<SpriteRenderer>();
                }

                if (this._sprite_renderer == null)
                {
                    return;
                }

                this._sprite_renderer.color = value;
            }
        }
    }
    public Color32 ModelColor = Color.white;
    public Vector3 ModelScale = Vector3.one;
    private SpriteRenderer _sprite_renderer = null;
    private Material _mesh_material = null;

    private Blink _blink;

    /// <summary>
    /// In 3D mode the enemy needs a child SpriteRenderer with a sprite, whose texture is copied
    /// onto a plane model scaled by ModelScale times 25; the sprites are then all disabled so only
    /// the model shows.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this._sprite_renderer = this.GetComponentInChildren<SpriteRenderer>();

        if (this.Use3dModel)
        {
            GameObject mesh_obj = UnityEngine.Object.Instantiate(LevelPrefabs.Instance.PrefabPlaneModel) as GameObject;
            mesh_obj.transform.position = this.transform.position;
            mesh_obj.transform.localScale = this.ModelScale * 25f;
            mesh_obj.transform.parent = this.transform;

            // Renderer.material gives this enemy its own material copy, so color changes stay on
            // this enemy.
            this._mesh_material = mesh_obj.GetComponent<Renderer>().material;
            this._mesh_material.SetTexture("_MainTexture", this._sprite_renderer.sprite.texture);

            Lean lean_effect = mesh_obj.GetComponent<Lean>();
            lean_effect.MonitoredBody = this.transform;
            lean_effect.PlaneOffset = true;

            SpriteRenderer[] renderers = this.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer r in renderers)
            {
                r.enabled = false;
            }
        }

        this.setSpawnDifficulty();
    }

    public void SetColor(Color p_color)
    {
        this._renderer_color = p_color;
    }
    public Color GetColor()
    {
        return this._renderer_color;
    }

    /// <summary>
    /// Each reuse from the pool gets fresh health, a new black 0.1 blink and no blade credit;
    /// OnDisable disposes the blink.
    /// </summary>
    private void OnEnable()
    {
        this._blade = null;

        this._blink = new Blink(this, 0.1f, Color.black);
        this._current_health = GameManager.Instance.getEnemyHealth(this.MaxHealth);
    }
    private void OnDisable()
    {
        this._blink.Dispose();
        this._blink = null;
    }

    /// <summary>
    /// Health 10 hit for 3 with a multiplier of 2 drops to 4 and plays the hit sound; a second such
    /// hit gives -2 and explodes. The blink runs on every hit, the killing one too.
    /// </summary>
    public virtual void RegisterHit(float p_damage)
    {
        this._current_health -= p_damage * ShipSelector.Instance.powerMultiply;

        this._blink.PerformBlink();

        if (this._current_health <= 0)
        {
            this.Explode();
        } else {
            SoundManager.Instance.PlaySound("sfx_ingame_ennemietouched1");
        }
    }

    private void OnTriggerEnter2D(Collider2D p_collider)
    {
        if (p_collider.CompareTag("FriendlyBullet"))
        {
            PlayerBullet bull = p_collider.GetComponent<PlayerBullet>();

            if (bull != null)
            {
                // Bullets that die on impact go back to the pool and give no blade credit; others
                // are kept as the blade to credit if this hit kills, and GetComponent may leave it
                // null.
                if (bull.DestroyUponImpact)
                {
                    p_collider.gameObject.GetComponent<PooledGameobject>().Dispose();
                    this._blade = null;
                }
                else
                {
                    this._blade = p_collider.GetComponent<Blade>();
                }

                this.RegisterHit(bull.Damage);
            }
            else
            {
                Debug.Log("Friendly bullet " + p_collider.name + " does not have component PlayerBullet");
            }
        }
    }

	public void Explode()
    {
        Score.Instance.PushScoringEvent(100);

        // Random.Range with ints excludes the upper bound, so this picks Explosion_1 to
        // Explosion_3.
        PooledGameobject ex = Pool.Instance.GetInstance("Explosion_" + UnityEngine.Random.Range(1, 4));
        ex.transform.position = this.transform.position;
        ex.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));

        // 3D enemies size the explosion by ModelScale, others by their own transform scale.
        if (this.Use3dModel)
        {
            ex.transform.localScale = this.ModelScale;
        }
        else
        {
            ex.transform.localScale = this.transform.localScale;
        }

        if (this.SpawnPowerUp)
        {
            PooledGameobject power_up = Pool.Instance.GetInstance("PowerUp_Generic");
            power_up.transform.position = this.transform.position;
        }

        SoundMaestro.Instance.playExplosion(this.explosionSound);
        
        PrefManager.addEnnemiDestroyed();

        this.pooledgameobject.Dispose();
		
		// The blade is read after Dispose; the field is cleared only by OnEnable and by
		// impact-destroyed bullets.
		if(this._blade != null){
			this._blade.addDestroyEnemy();
		}


    }

    /// <summary>
    /// Runs from Awake only, so a pooled enemy keeps the fire rate it had when created. A rate of 2
    /// halves BaseCooldown, say 1 to 0.5, halves the curve duration and doubles the curve
    /// multiplier; enemies without TimeChildSpawn are left as they are.
    /// </summary>
    private void setSpawnDifficulty()
    {
        TimeChildSpawn timer_child_spawn = this.GetComponent<TimeChildSpawn>();
        if (timer_child_spawn == null)
        {
            return;
        }
        float currentFireRate = GameManager.Instance.getEnemyFireRate();
        timer_child_spawn.BaseCooldown /= currentFireRate;
        timer_child_spawn.CooldownCurveDuration /= currentFireRate;
        timer_child_spawn.CooldownCurveMultiplier *= currentFireRate;
    }

}
