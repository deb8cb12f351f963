using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss levels' prefabs, added to the Game scene's pool after GamePrefabs.Build: the warning
/// banner (a timeline object with its alarm and the planet's boss music), one boss a planet with
/// its phases, the arm limbs and the boss patterns (spawners of the enemies' bullet), and the
/// boss musics in the MusicLibrary. Positions are world units (GamePrefabs): the boss hovers at
/// y 450, the ship plays near y 0.
/// </summary>
public static class BossPrefabs
{
	/// <summary>The block the scroll reaches while the boss arrives: GameManager.bossData's blocTarget.</summary>
	const int ArenaBlock = 5;
	static readonly float[] Hp = { 200, 260, 320 };

	/// <summary>
	/// A phase a row: name, health threshold, vulnerable, core cooldown (beats), the weights of
	/// the core patterns (ring, fan; 0 leaves one out), limbs cooldown multiplier, fade index,
	/// music, movement (beats of a bob; 0 keeps the arrival's hover), arms, scroll target.
	/// </summary>
	struct Row
	{
		public string name, music;
		public float threshold, cooldown, limbs, bob;
		public bool vulnerable, arms, scroll;
		public int[] weights;
		public int fade;
	}

	static readonly Row[] Phases = {
		new Row { name = "Arrival", threshold = 1, weights = new[] { 0, 0 }, fade = -1, scroll = true },
		new Row { name = "Fight", threshold = 1, vulnerable = true, cooldown = 4, weights = new[] { 1, 0 }, limbs = 1, fade = -1, arms = true },
		new Row { name = "Wounded", threshold = 0.5f, vulnerable = true, cooldown = 3, weights = new[] { 1, 1 }, limbs = 0.75f, fade = 0, music = "Boss Rage", bob = 4 },
		new Row { name = "Last stand", threshold = 0.2f, vulnerable = true, cooldown = 2, weights = new[] { 1, 2 }, limbs = 0.5f, fade = 1, bob = 2 },
	};

	public static void Add(List<PooledGameobject> pool, MusicLibrary library)
	{
		for (int p = 1; p <= 3; p++)
			library.Musics.Add(Music("Boss" + p, 90));
		library.Musics.Add(Music("Boss Rage", 60));

		Warning();
		Drifter bullet = Find(pool, "Enemy_Bullet").GetComponent<Drifter>();
		// The core's ring leaves a gap straight down; the fan and the arms' V miss a ship right below them.
		Drifter[] patterns = { Pattern("Boss_Ring", "EnemyBullet", bullet, 8, 0, new[] { 0, 0.5f, 1 }, 2),
			Pattern("Boss_Fan", "Untagged", bullet, 4, 0.12f, null, 0.5f) };
		BossLimb arm = Arm(Pattern("Boss_V", "Untagged", bullet, 2, 0.24f, null, 0.5f));
		for (int p = 1; p <= 3; p++)
			Boss(p, Find(pool, "Planet" + p.ToString("D2") + "_Bloc_" + ArenaBlock.ToString("D2")).GetComponent<ScrollingBlock>(), patterns, arm);
	}

	public static Music Music(string name, float seconds)
	{
		return new Music { name = name, MusicName = name, BaseNbLoops = -1,
			SubSequences = new List<Sequence> { new ClipSequence { name = name, Clip = Make.Clip(name, seconds) } } };
	}

	public static PooledGameobject Find(List<PooledGameobject> pool, string name)
	{
		return pool.Find(p => p.name == name);
	}

	/// <summary>The warning: a timeline object showing the banner for 4 s; the alarm fades at 2 s, the music starts at 3.5 s.</summary>
	static void Warning()
	{
		UISprite banner = Make.Sprite(null, "Boss_Warning_Banner", 0, 0, "Boss_Warning", 480, 120);
		banner.depth = 40;
		Make.Fade(banner.gameObject, 0, 1, 0.4f);
		TransitionWidget tw = Make.Transition(banner.gameObject);
		EventDelegate.Add(banner.GetComponent<TweenAlpha>().onFinished, new EventDelegate(tw, "CommitTransition"));
		banner.gameObject.SetActive(false);
		BossWarning w = GamePrefabs.Spawner<BossWarning>("Boss_Warning", Vector3.zero, Vector3.zero, 0, banner.gameObject);
		w.timeToLeave = 4;
		w.delaySoundFade = 2;
		w.soundFadeDuration = 1;
	}

	/// <summary>
	/// A pattern: a short-lived spawner of count bullets, at once (untagged: a fan of the given
	/// spread) or at each timing (tagged EnemyBullet: a ring, cleared with the bullets).
	/// </summary>
	static Drifter Pattern(string name, string tag, Drifter bullet, int count, float spread, float[] timings, float beats)
	{
		GameObject go = GamePrefabs.Prefab(name, tag, GamePrefabs.EnemyShotLayer);
		Drifter d = GamePrefabs.Drift(go, false, new Movement[] { GamePrefabs.Move(0, 0, beats) }, null, new[] { true });
		ChildSpawn spawn;
		if (timings != null)
		{
			BurstChildSpawn burst = Make.Add<BurstChildSpawn>(go);
			burst.Timings = new List<float>(timings);
			spawn = burst;
		}
		else
		{
			TimeChildSpawn once = Make.Add<TimeChildSpawn>(go);
			once.SpawnOnAwake = true;
			once.BaseCooldown = 100;
			spawn = once;
		}
		spawn.Children = new List<Drifter>();
		for (int i = 0; i < count; i++)
			spawn.Children.Add(bullet);
		spawn.ChildrenOrientationOffsetPI = spread;
		spawn.ChildrenAngleSymmetryOffset = true;
		return d;
	}

	/// <summary>An arm: follows the boss, fires its V every 2 beats, 30 HP that also come off the boss.</summary>
	static BossLimb Arm(Drifter v)
	{
		GameObject go = GamePrefabs.Prefab("Boss_Arm", "EnemyShip", GamePrefabs.EnemyLayer);
		GamePrefabs.Look(GamePrefabs.Child(go, "Sprite"), "Boss_Arm");
		GamePrefabs.Trigger(go, 30);
		GamePrefabs.Drift(go, false, new Movement[] { GamePrefabs.Move(0, 0, 1) }, new[] { 0 }).ParentDependance = Drifter.DEPENDANCE.POSITION;
		BossLimb limb = Make.Add<BossLimb>(go);
		limb.Hp = 30;
		limb.FireCooldown = 2;
		limb.Patterns = new List<BossPattern> { new BossPattern { Pattern = v } };
		Make.Add<BossLimbHitbox>(go);
		return limb;
	}

	/// <summary>Bobs down and up 30 units, beats each way, 32 times, then hovers.</summary>
	static BossMovementSequence Bob(float beats)
	{
		BossMovementSequence s = new BossMovementSequence();
		float speed = 30f / 50f / beats;
		for (int i = 0; i < 32; i++)
			foreach (float dir in new[] { -0.5f, 0.5f })
			{
				s.Movements.Add(GamePrefabs.Move(speed, dir, beats));
				s.Loops.Add(1);
				s.CanFire.Add(false);
			}
		s.Movements.Add(GamePrefabs.Move(0, 0, 1));
		s.Loops.Add(0);
		s.CanFire.Add(false);
		return s;
	}

	/// <summary>
	/// Planet p's boss "Boss_0p": comes down 300 units and hovers; body, damaged and burning looks
	/// (the last two faded in by phases), its core's hitbox, and the phases above.
	/// </summary>
	static void Boss(int p, ScrollingBlock arena, Drifter[] patterns, BossLimb arm)
	{
		GameObject go = GamePrefabs.Prefab("Boss_0" + p, "EnemyShip", GamePrefabs.EnemyLayer);
		GamePrefabs.Look(GamePrefabs.Child(go, "Body"), "Boss_0" + p);
		SpriteFade fade = Make.Add<SpriteFade>(go);
		foreach (string look in new[] { "Damaged", "Burning" })
		{
			SpriteRenderer r = GamePrefabs.Look(GamePrefabs.Child(go, look), "Boss_0" + p + "_" + look);
			r.color = new Color(1, 1, 1, 0);
			fade.Sprites.Add(r);
		}
		BoxCollider2D box = Make.Add<BoxCollider2D>(go);
		box.isTrigger = true;
		box.size = new Vector2(140, 80);
		GamePrefabs.Drift(go, false, new Movement[] { GamePrefabs.Move(1, -0.5f, 6), GamePrefabs.Move(0, 0, 1) }, new[] { 1, 0 });
		Boss boss = Make.Add<Boss>(go);
		boss.HpPool = Hp[p - 1];
		boss.Phases = new List<BossPhase>();
		foreach (Row row in Phases)
		{
			BossPhase phase = new BossPhase { Name = row.name, Music = row.music ?? string.Empty, HealthThreshold = row.threshold,
				CoreVulnerable = row.vulnerable, CoreFireCooldown = row.cooldown, LimbsCooldownMultiplier = row.limbs,
				FadeIndex = row.fade, FadeDuration = row.fade < 0 ? 0 : 4 };
			for (int i = 0; i < patterns.Length; i++)
				if (row.weights[i] > 0)
					phase.CorePatterns.Add(new BossPattern { Pattern = patterns[i], ProbabilityWeight = row.weights[i] });
			if (row.arms)
				foreach (float x in new[] { -110f, 110f })
					phase.LimbSpawns.Add(new BossLimbSpawn { Limb = arm, RelativePosition = new Vector2(x, -20) });
			if (row.scroll)
			{
				// Ends when the arena block comes in (its top within 1600 of the bottom edge, at once).
				phase.TargetBlock = arena;
				phase.TargetBlockHeightOffset = 1600;
			}
			if (row.bob > 0)
				phase.MovementSequence = Bob(row.bob);
			boss.Phases.Add(phase);
		}
		Make.Add<BossHitbox>(go);
	}
}
