using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	class EnableCounter : MonoBehaviour
	{
		public int enables;
		void OnEnable() { enables++; }
	}

	class Tinted : IColoredElement
	{
		public Color color = new Color(1, 0, 0);
		public Color GetColor() { return color; }
		public void SetColor(Color p_color) { color = p_color; }
	}

	// A Pool as the Game scene holds one, knowing one inactive prefab by name.
	static Pool AddPool(string prefabName)
	{
		GameObject prefab = new GameObject(prefabName);
		prefab.SetActive(false);
		Pool pool = new GameObject("Pool").AddComponent<Pool>();
		pool.Prefabs.Add(prefab.AddComponent<PooledGameobject>());
		prefab.AddComponent<EnableCounter>();
		return pool;
	}

	// MusicSource with its AudioSource; TimeHelper and ClipSequence go through it. DebugMode only
	// holds MusicEnabled here (its Update needs a Director).
	static AudioSource AddMusicSource()
	{
		GameObject go = new GameObject("Music");
		AudioSource source = go.AddComponent<AudioSource>();
		go.AddComponent<MusicSource>();
		go.AddComponent<DebugMode>().enabled = false;
		return source;
	}

	[Fact]
	public void LevelFileIsReadInBeatOrderWithItsLastBeatAndPrefabs()
	{
		Pool pool = AddPool("Drone");
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "Test");
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "GameplayTests.xml");
		File.WriteAllText(file, "<LevelContainer><Events>"
			+ "<ShipEvent Beats=\"8\" ShipName=\"Drone\" X=\"1\" Y=\"2\" AngleOffset=\"-0.5\" />"
			+ "<ShipEvent Beats=\"2\" ShipName=\"Nobody\" />"
			+ "<ShipEvent Beats=\"4\" ShipName=\"Drone\" />"
			+ "</Events></LevelContainer>");
		LevelContainer level;
		try
		{
			// As Director.StartGame does.
			level = FileSerializer.LoadFromBuild<LevelContainer>("Levels/Test/GameplayTests");
			level.Init();
		}
		finally { File.Delete(file); }

		Assert.Equal(new float[] { 2, 4, 8 }, level.Events.Select(e => e.Beats).ToArray());
		Assert.Equal(8f, GameManager.lastBeatsOfLevel);
		Assert.Null(level.Events[0].ShipPrefab);
		Assert.Same(pool.Prefabs[0].gameObject, level.Events[2].ShipPrefab);
		Assert.Equal(new Vector2(1, 2), level.Events[2].StartPosition);
		Assert.Equal(-0.5f, level.Events[2].AngleOffset);
	}

	[Fact]
	public void PoolReusesDisposedInstancesOnceAndNeverDestroyedOnes()
	{
		Pool pool = AddPool("Drone");
		PooledGameobject a = pool.GetInstance("Drone");
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(1, a.GetComponent<EnableCounter>().enables);

		// A bomb and a bullet explode the same enemy in one frame.
		a.Dispose();
		a.Dispose();
		PooledGameobject b = pool.GetInstance("Drone");
		PooledGameobject c = pool.GetInstance("Drone");
		Assert.Same(a, b);
		Assert.NotSame(b, c);
		Assert.Equal(2, a.GetComponent<EnableCounter>().enables);

		// Scrolling.cleanBlocks destroys blocks the pool still knows.
		c.Dispose();
		UnityEngine.Object.Destroy(c.gameObject);
		Engine.Frame();
		PooledGameobject d = pool.GetInstance("Drone");
		Assert.True(d);
		Assert.NotSame(c, d);
		Assert.NotSame(b, d);
	}

	[Fact]
	public void BlinkGivesTheOwnerItsColourBackAfterItsDuration()
	{
		AddMusicSource();
		new GameObject("Time").AddComponent<TimeHelper>();
		Tinted owner = new Tinted();
		Color own = owner.color;
		Blink blink = new Blink(owner, 0.1f, Color.black);

		blink.PerformBlink();
		Engine.Run(0.05f);
		// A second hit during the blink restarts it; the owner's colour is still the one from before.
		blink.PerformBlink();
		Engine.Run(0.08f);
		Assert.Equal(Color.black, owner.color);
		Engine.Run(0.05f);
		Assert.Equal(own, owner.color);
	}

	[Fact]
	public void AHomingShotTurnsTheShortWayToATargetAcrossItsLeft()
	{
		AddMusicSource();
		new GameObject("Time").AddComponent<TimeHelper>();
		GameObject enemy = new GameObject("Enemy");
		enemy.tag = "EnemyShip";
		enemy.AddComponent<CircleCollider2D>();
		enemy.transform.localPosition = new Vector3(-100, 20, 0);
		GameObject go = new GameObject("Homing_Shot");
		go.SetActive(false);
		go.AddComponent<Drifter>().enabled = false;
		HomingShot shot = go.AddComponent<HomingShot>();
		shot.BaseElasticity = 3;
		go.SetActive(true);

		// Heading left and a little down, to a target left and a little up: the bearing crosses pi.
		shot.Initialize(-0.95f * Mathf.PI);
		Engine.Run(0.2f);
		Assert.True(go.GetComponent<Drifter>().HomingDirection.Value.x < -0.9f);
	}

	[Fact]
	public void BallBagDrawsEveryValueItsShareBeforeRepeating()
	{
		UnityEngine.Random.InitState(7);
		// As Boss builds it from pattern weights 2, 1 and 1.
		int[] picks = { 0, 0, 1, 2 };
		BallBagRandom bag = new BallBagRandom(picks, 3);
		for (int round = 0; round < 3; round++)
		{
			int[] counts = new int[3];
			for (int i = 0; i < picks.Length * 3; i++)
			{
				counts[bag.PickValue()]++;
			}
			Assert.Equal(new int[] { 6, 3, 3 }, counts);
		}
	}

	[Fact]
	public void MusicEndFiresOnceAfterItsLastClipEvenWhenPlayedAgain()
	{
		AudioSource source = AddMusicSource();
		AudioClip first = AudioClip.Create("first", 44100, 1, 44100, false);
		AudioClip second = AudioClip.Create("second", 44100, 1, 44100, false);
		Music music = new Music { MusicName = "Boss1" };
		music.SubSequences = new List<Sequence> { new ClipSequence { Clip = first }, new ClipSequence { Clip = second } };
		int ends = 0;
		music.SubscribeEnd(() => ends++);

		MusicSource.Instance.PlayMusic(music);
		Engine.Run(1.5f);
		Assert.Same(second, source.clip);
		Assert.Equal(0, ends);
		Engine.Run(1.5f);
		Assert.Equal(1, ends);
		Assert.False(source.isPlaying);

		// A boss phase plays its music again: the clips follow in order again and the old
		// subscriptions are not served twice.
		MusicSource.Instance.PlayMusic(music);
		Engine.Run(0.5f);
		Assert.Same(first, source.clip);
		Engine.Run(1f);
		Assert.Same(second, source.clip);
		Assert.True(source.isPlaying);
		Assert.Equal(1, ends);
	}
}
