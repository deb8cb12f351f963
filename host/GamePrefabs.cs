using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Game scene's prefabs: inactive GameObjects built as the editor holds them, handed to the Pool
/// by name (the ship prefab goes to the Squadron). World units are screen pixels: the ship camera
/// (orthographic, 400 high) looks at (0, 250), so y 0 is 150 px above the bottom of the screen.
/// Movements are in units of pi for directions (-0.5 down, 0.5 up) and in beats for durations.
/// </summary>
public static class GamePrefabs
{
	// The project's physics layers; the ship ignores its own shots, its squadron and the bounds.
	public const int PlayerLayer = 8, ShotLayer = 9, EnemyLayer = 10, EnemyShotLayer = 11, PickupLayer = 12, BoundsLayer = 13;

	static Transform _movements;
	static Dictionary<string, Movement> _moves;
	static List<PooledGameobject> _pool;

	public static void Layers()
	{
		Physics2D.IgnoreLayerCollision(PlayerLayer, ShotLayer);
		Physics2D.IgnoreLayerCollision(PlayerLayer, BoundsLayer);
		Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerLayer);
	}

	/// <summary>An inactive root: a prefab. Pooled ones join the list given to the Pool.</summary>
	public static GameObject Prefab(string name, string tag = "Untagged", int layer = 0, bool pooled = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		go.layer = layer;
		if (pooled)
			_pool.Add(Make.Add<PooledGameobject>(go));
		return go;
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject go = Make.Node(parent.transform, name, x, y);
		go.tag = parent.tag;
		go.layer = parent.layer;
		return go;
	}

	public static SpriteRenderer Look(GameObject go, string sprite)
	{
		SpriteRenderer r = Make.Add<SpriteRenderer>(go);
		r.sprite = new Sprite { name = sprite };
		return r;
	}

	public static CircleCollider2D Trigger(GameObject go, float radius)
	{
		CircleCollider2D c = Make.Add<CircleCollider2D>(go);
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	public static AnimationCurve Line(float from = 0, float to = 1)
	{
		return new AnimationCurve(new Keyframe(0, from, to - from, to - from), new Keyframe(1, to, to - from, to - from));
	}

	/// <summary>One movement (kept on an inactive holder, shared): speed, direction in pi, length in beats.</summary>
	public static Movement Move(float speed, float dirPi, float beats)
	{
		string key = speed + "/" + dirPi + "/" + beats;
		Movement m;
		if (_moves.TryGetValue(key, out m))
			return m;
		GameObject go = Make.Node(_movements, "Move " + key);
		m = _moves[key] = Make.Add<Movement>(go);
		m.SpeedCurve = Curve(go, speed, beats);
		m.DirectionCurve = Curve(go, dirPi, beats);
		return m;
	}

	static ExtendedCurve Curve(GameObject go, float value, float beats)
	{
		ExtendedCurve c = Make.Add<ExtendedCurve>(go);
		c.BaseValue = value;
		c.Curve = Line();
		c.CurveDurationFactor = beats;
		return c;
	}

	/// <summary>A Drifter through the movements (loops 0 repeats forever), firing in those flagged.</summary>
	public static Drifter Drift(GameObject go, bool outOfBounds, Movement[] moves, int[] loops = null, bool[] fire = null)
	{
		Drifter d = Make.Add<Drifter>(go);
		d.DestroyUponOOB = outOfBounds;
		d.Movements = new List<Movement>(moves);
		d.Loops = new List<int>();
		for (int i = 0; i < moves.Length; i++)
			d.Loops.Add(loops == null ? 1 : loops[i]);
		d.MovementsCanFire = new List<bool>(fire ?? new bool[moves.Length]);
		return d;
	}

	/// <summary>
	/// A scripted sequence of the timeline (LevelStart, LevelEnd, LevelContinue, tutorial steps): a
	/// pooled drifter standing still, its fly-in tween ending on tweenEnded when the class has one.
	/// </summary>
	public static T Spawner<T>(string name, Vector3 from, Vector3 to, float duration, GameObject hand) where T : TutoSpawner
	{
		GameObject go = Prefab(name, "Tuto");
		TweenPosition tween = Make.Move(go, from, to, duration);
		T spawner = Make.Add<T>(go);
		spawner.tutoHand = hand;
		spawner.playerInteraction = spawner.playerShoot = false;
		spawner.timeLinePaused = true;
		if (typeof(T).GetMethod("tweenEnded") != null)
			EventDelegate.Add(tween.onFinished, new EventDelegate(spawner, "tweenEnded"));
		Drift(go, false, new Movement[] { Move(0, 0, 1) }, new int[] { 0 });
		return spawner;
	}

	public static void Explosion(string name, string sprite)
	{
		GameObject go = Prefab(name);
		Look(go, sprite);
		ParticleSystem p = Make.Add<ParticleSystem>(go);
		p.loop = false;
		p.duration = p.startLifetime = 0.4f;
		Make.Add<CFX_AutoDestructShuriken>(go).OnlyDeactivate = true;
	}

	/// <summary>A pickup drifting down, taken by the active ship's hitbox.</summary>
	public static void Pickup(string name, Collectible.KIND kind, float power, float speed)
	{
		GameObject go = Prefab(name, "Collectible", PickupLayer);
		Look(go, name);
		Trigger(go, 16);
		Drift(go, true, new Movement[] { Move(speed, -0.5f, 24) });
		Collectible c = Make.Add<Collectible>(go);
		c.Kind = kind;
		c.Power = power;
	}

	/// <summary>
	/// An enemy crossing the screen (down by default): health, a power-up to drop, and a gun firing
	/// one bullet a beat, 60 px to its right, while it holds.
	/// </summary>
	public static Drifter Enemy(string name, int health, bool powerUp, Drifter bullet, float dirPi = -0.5f, float speed = 2)
	{
		GameObject go = Prefab(name, "EnemyShip", EnemyLayer);
		Look(go, name);
		Trigger(go, 24);
		Drifter d = bullet == null
			? Drift(go, true, new Movement[] { Move(speed, dirPi, 16) })
			: Drift(go, true, new Movement[] { Move(2, -0.5f, 2), Move(0, -0.5f, 8), Move(2.5f, -0.5f, 16) }, null, new bool[] { false, true, false });
		Enemy e = Make.Add<Enemy>(go);
		e.MaxHealth = health;
		e.SpawnPowerUp = powerUp;
		e.explosionSound = powerUp ? global::Enemy.ExplosionSound.MEDIUM_EXPLOSION : global::Enemy.ExplosionSound.SMALL_EXPLOSION;
		if (bullet != null)
		{
			TimeChildSpawn gun = Make.Add<TimeChildSpawn>(go);
			gun.Children = new List<Drifter> { bullet };
			gun.ChildrenAngleSymmetryOffset = true;
			gun.CommonChildrenPositionOffset = new Vector2(60, -20);
			gun.BaseCooldown = 1;
			gun.DestroyChildrenOnDeath = false;
		}
		return d;
	}

	public static Drifter EnemyBullet(string name, Material material)
	{
		GameObject go = Prefab(name, "EnemyBullet", EnemyShotLayer);
		Look(go, name).sharedMaterial = material;
		Trigger(go, 8);
		Make.Add<EnemyBullet>(go);
		return Drift(go, true, new Movement[] { Move(3, -0.5f, 24) });
	}

	/// <summary>A shot of the player's weapons (tag FriendlyBullet), flying up unless steered.</summary>
	public static Drifter Shot(string name, int damage, bool destroyOnImpact, float radius, float speed)
	{
		GameObject go = Prefab(name, "FriendlyBullet", ShotLayer);
		Look(go, name);
		Trigger(go, radius);
		PlayerBullet b = Make.Add<PlayerBullet>(go);
		b.Damage = damage;
		b.DestroyUponImpact = destroyOnImpact;
		return Drift(go, true, new Movement[] { Move(speed, 0.5f, 16) });
	}

	/// <summary>A scrolling block of scenery, 800 high (planet 3's carry clouds, hidden on its boss level).</summary>
	public static void Block(string name, bool clouds)
	{
		GameObject go = Prefab(name, "Background");
		Make.Add<MeshRenderer>(go);
		Make.Add<ScrollingBlock>(go).Height = 800;
		if (clouds)
			Make.Add<MeshRenderer>(Child(go, "Nuages"));
	}

	/// <summary>A spawner of shots on a weapon: every cooldown beats, count children fanned by fan (pi).</summary>
	static TimeChildSpawn Gun(GameObject weapon, Drifter shot, int count, float fan, float cooldown)
	{
		Make.Add<MovementParent>(weapon);
		TimeChildSpawn gun = Make.Add<TimeChildSpawn>(weapon);
		gun.Children = new List<Drifter>();
		for (int i = 0; i < count; i++)
			gun.Children.Add(shot);
		gun.ChildrenOrientationOffsetPI = fan;
		gun.ChildrenAngleSymmetryOffset = true;
		gun.BaseCooldown = cooldown;
		gun.SpawnOnAwake = true;
		return gun;
	}

	static PlayerWeapons Weapon(GameObject weapons, string name, int type)
	{
		GameObject go = Child(weapons, name, 0, 20);
		go.tag = "Player";
		go.SetActive(false);
		PlayerWeapons w = Make.Add<PlayerWeapons>(go);
		w.weaponType = type;
		return w;
	}

	static Laser Laser(GameObject weapon, string name, float x, bool active, Laser master)
	{
		GameObject go = Child(weapon, name, x, 0);
		go.SetActive(active);
		Laser l = Make.Add<Laser>(go);
		l.master = master;
		GameObject ray = Child(go, "Ray");
		Look(ray, "Laser_Beam");
		BoxCollider2D beam = Make.Add<BoxCollider2D>(ray);
		beam.isTrigger = true;
		beam.offset = new Vector2(0, 450);
		beam.size = new Vector2(20, 900);
		l.laser = Make.Add<LaserRay>(ray);
		l.impact = Flash(Child(go, "Impact"), "Laser_Impact");
		l.impact.gameObject.SetActive(false);
		l.shoot = Flash(Child(go, "Shoot"), "Laser_Shoot");
		HsvCurve(ray);
		return l;
	}

	static LaserImpact Flash(GameObject go, string sprite)
	{
		Look(go, sprite);
		HsvCurve(go);
		return Make.Add<LaserImpact>(go);
	}

	static void HsvCurve(GameObject go)
	{
		LerpExtendedCurve c = Make.Add<LerpExtendedCurve>(go);
		c.PropertyType = LerpExtendedCurve.PROPERTY_TYPE.VECTOR4_HSV;
		c.TargetType = LerpExtendedCurve.TARGET_TYPE.MATERIAL;
		c.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		c.TargetMaterial = new Material { name = go.name };
		c.TargetMaterialProperty = "_Color";
	}

	/// <summary>
	/// The ship of the squadron (four copies): hitbox first (ShipController takes the first 2D
	/// collider), grazebox, bounds box, the renderer with the four models, the shield, and the
	/// weapons 0..3 (laser, homing, spread, blade) matching ShipModels and PreferedWeapon.
	/// </summary>
	public static GameObject Ship(Drifter[] homing, Drifter spread, Drifter[] blades)
	{
		GameObject go = Prefab("Ship", "Player", PlayerLayer, false);
		Make.Add<Rigidbody2D>(go);
		ShipController ship = Make.Add<ShipController>(go);
		ActiveShip active = Make.Add<ActiveShip>(go);
		FormationShip formation = Make.Add<FormationShip>(go);
		formation.MovementCurve = Line(1, 1);
		formation.ScaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));

		Trigger(Child(go, "Hitbox"), 6).gameObject.AddComponent<PlayerHitbox>();
		ship.Graze = Trigger(Child(go, "Grazebox"), 50).gameObject.AddComponent<PlayerGrazebox>();
		ship.Graze.cooldown = 0.5f;
		ship.ColliderBounds = Make.Add<BoxCollider2D>(Child(go, "Bounds"));
		ship.ColliderBounds.size = new Vector2(40, 40);

		GameObject look = Child(go, "Renderer");
		ship.GameobjectRenderer = look;
		ship.ShipLean = Make.Add<Lean>(look);
		ship.ShipLean.LeanFactor = new Vector2(2, 0);
		ship.ShipLean.LeanLimitsX = new Vector2(-30, 30);
		ship.ShipLean.Elasticity = 0.2f;
		ship.ShipLean.MonitoredBody = go.transform;
		ship.ShipModels = new List<GameObject>();
		ship.ShipRendererSortingOrders = new List<RendererSortingOrder>();
		for (int i = 0; i < 4; i++)
		{
			GameObject model = Child(look, "Model_" + i);
			Look(model, "Ship_" + i);
			RendererSortingOrder order = Make.Add<RendererSortingOrder>(model);
			order.sorting_layer_name = "Ships";
			ship.ShipRendererSortingOrders.Add(order);
			ShipModel m = Make.Add<ShipModel>(model);
			m.levelsObjects = new GameObject[] { Child(model, "Level_1", -16, 0), Child(model, "Level_2", 16, 0) };
			foreach (GameObject level in m.levelsObjects)
			{
				Look(level, "Ship_" + i + "_Wing");
				level.SetActive(false);
			}
			ship.ShipModels.Add(model);
		}

		GameObject shield = Child(go, "Shield");
		PlayerShield s = ship.Shield = Make.Add<PlayerShield>(shield);
		s.hit = Child(shield, "Hit");
		s.fx = Look(Child(shield, "FX"), "Shield");
		s.duration = 0.5f;
		s.colorCurve = s.scaleCurve = Line();
		s.colorFrom = new Color(1, 1, 1, 0);
		s.colorTo = Color.white;
		s.scaleFrom = Vector3.zero;
		s.scaleTo = Vector3.one;
		shield.SetActive(false);

		GameObject weapons = Child(go, "Weapons");
		PlayerWeapons laser = Weapon(weapons, "Laser", PlayerWeapons.WEAPON_1);
		Laser center = Laser(laser.gameObject, "Laser_Center", 0, true, null);
		laser.lasers = new Laser[] { center, Laser(laser.gameObject, "Laser_Left", -32, false, center), Laser(laser.gameObject, "Laser_Right", 32, false, center) };

		PlayerWeapons hom = Weapon(weapons, "Homing", PlayerWeapons.WEAPON_2);
		hom.homing = Make.Add<Homing>(hom.gameObject);
		hom.homing.bullets = homing;
		Gun(hom.gameObject, homing[0], hom.homing.levels[0], 2f / hom.homing.levels[0], hom.homing.cooldowns[0]);

		PlayerWeapons spr = Weapon(weapons, "Spread", PlayerWeapons.WEAPON_3);
		Gun(spr.gameObject, spread, 5, 0.08f, 0.5f);

		PlayerWeapons blade = Weapon(weapons, "Blade", PlayerWeapons.WEAPON_4);
		blade.blade = Make.Add<BladeSelector>(blade.gameObject);
		blade.blade.blades = new BladeData[5];
		for (int i = 0; i < 5; i++)
			blade.blade.blades[i] = new BladeData { prefab = blades[i < 2 ? 0 : 1].gameObject, fireRate = 1.5f - 0.2f * i };
		Gun(blade.gameObject, blades[0], 1, 0, 1.5f);

		active.Weapons = new List<GameObject> { laser.gameObject, hom.gameObject, spr.gameObject, blade.gameObject };
		return go;
	}

	/// <summary>
	/// Every prefab of the Game scene: the pool's list (scripted sequences, explosions, bomb,
	/// pickups, shots, enemies, scrolling blocks per planet) and the ship, given back in ship.
	/// </summary>
	public static List<PooledGameobject> Build(string[] planets, int blocks, Material bulletMaterial, out GameObject ship)
	{
		_pool = new List<PooledGameobject>();
		_moves = new Dictionary<string, Movement>();
		GameObject holder = new GameObject("Movements");
		holder.SetActive(false);
		_movements = holder.transform;

		UISprite hand = Make.Sprite(null, "Tuto_Hand", 0, 0, "Tuto_Hand", 80, 80);
		hand.depth = 50;
		hand.gameObject.SetActive(false);
		Spawner<LevelStart>("LevelStart", new Vector3(0, -300, 0), Vector3.zero, 1.5f, hand.gameObject).shipSelectorEnabled = true;
		Spawner<LevelEnd>("Level_End_Ship_Going", Vector3.zero, Vector3.zero, 2f, null).shipSelectorEnabled = false;
		Spawner<LevelContinue>("Level_Continue_Ship_Coming", new Vector3(0, -300, 0), Vector3.zero, 1.5f, hand.gameObject);

		Explosion("Player_Explosion", "Explosion_Player");
		for (int i = 1; i <= 3; i++)
			Explosion("Explosion_" + i, "Explosion_" + i);
		GameObject bomb = Prefab("Bomb_Explosion", "Untagged", ShotLayer);
		Look(bomb, "Bomb_Explosion");
		Trigger(bomb, 10);
		PlayerBomb pb = Make.Add<PlayerBomb>(bomb);
		pb.curve = Line();
		pb.radiusFrom = 10;
		pb.radiusTo = 600;
		pb.speed = 1.5f;
		pb.dammage = 50;

		Pickup("PowerUp_Generic", Collectible.KIND.POWER, 0.5f, 1.5f);
		Pickup("PowerUp_Star", Collectible.KIND.STAR, 0, 2);
		Pickup("PowerUp_Ship", Collectible.KIND.EXTRA_SHIP, 0, 1.5f);

		Drifter[] homing = { Shot("Homing_Shot", 1, true, 8, 5), Shot("Homing_Shot_Big", 2, true, 10, 5) };
		foreach (Drifter h in homing)
		{
			HomingShot steer = Make.Add<HomingShot>(h.gameObject);
			steer.BaseElasticity = 3;
			steer.ElasticityCurve = Line();
		}
		Drifter spread = Shot("Spread_Shot", 1, true, 4, 6);
		Spread sp = Make.Add<Spread>(spread.gameObject);
		sp.sprites = new Sprite[] { new Sprite { name = "Spread_Shot_1" }, new Sprite { name = "Spread_Shot_2" }, new Sprite { name = "Spread_Shot_3" } };
		sp.colors = new Material[] { new Material { name = "Spread_Blue" }, new Material { name = "Spread_Violet" }, new Material { name = "Spread_Red" } };
		Drifter[] blades = { Shot("Blade_Shot", 2, false, 20, 4), Shot("Blade_Shot_Big", 3, false, 28, 4) };
		foreach (Drifter b in blades)
		{
			Make.Add<Blade>(b.gameObject);
			b.SpriteRotationPerSecond = 2;
		}
		ship = Ship(new Drifter[] { homing[0], homing[0], homing[0], homing[1], homing[0], homing[1], homing[1], homing[1] }, spread, blades);

		Drifter bullet = EnemyBullet("Enemy_Bullet", bulletMaterial);
		Enemy("Enemy_Drone", 2, false, null);
		Enemy("Enemy_Carrier", 3, true, null);
		Enemy("Enemy_Gunner", 4, false, bullet);
		Enemy("Enemy_Rammer", 2, false, null, 0, 3);

		for (int p = 0; p < planets.Length; p++)
			for (int i = 1; i <= blocks + 1; i++)
				Block(planets[p] + "_Bloc_" + i.ToString("D2"), p == 2);
		return _pool;
	}
}
