using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes by build index, as the game's build settings list them, and what every scene shares.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Register("Intro", 0, IntroScene.Build);
		Register("Loading", 1, LoadingScene.Build);
		Register("Menus", 2, MenusScene.Build);
		Register("Game", 3, GameScene.Build);
	}

	static void Register(string name, int index, System.Action build)
	{
		Application.RegisterScene(name, index, () => {
			Debug.Log("scene " + name);
			build();
		});
	}

	/// <summary>
	/// Starts as the program does: nothing left of a previous run in memory (objects, the game's
	/// static choices, the cached preferences), then the scene, then its first frame.
	/// </summary>
	public static void Boot(int index)
	{
		Engine.Reset();
		GameManager.ask4RateOnce = GameManager.runOnce = true;
		GameManager.selectedPlanet = GameManager.selectedZone = GameManager.selectedHardness = GameManager.bossBlocTarget = -1;
		GameManager.lastBeatsOfLevel = 0;
		GameManager.unlockAllZones = false;
		LoadingUI.nextScene = LoadingUI.NextScene.Game;
		InAppManager.adsRemoved = false;
		typeof(PrefManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Register();
		Application.LoadLevel(index);
		Engine.Frame();
	}

	/// <summary>
	/// The NGUI root with its camera (the main camera, orthographic size 1) taking touches. The
	/// builder ends with Done(root): objects wake at the end of a scene's build, each in the order
	/// it joined the scene with its children after it, and the root's tree walk must not come first.
	/// </summary>
	public static Transform UIRoot()
	{
		GameObject root = Make.Node(null, "UI Root");
		GameObject cam = Make.Node(root.transform, "Camera");
		cam.tag = "MainCamera";
		Make.Add<Camera>(cam).orthographicSize = 1;
		Make.Add<UICamera>(cam);
		return root.transform;
	}

	public static void Done(Transform root)
	{
		Make.Add<UIRoot>(root.gameObject);
	}

	/// <summary>
	/// The GameManager of the menus and the game: difficulty tables (easy..extreme) and the boss
	/// zones (zone 10 of each planet).
	/// </summary>
	public static GameManager Manager()
	{
		GameManager m = Make.Add<GameManager>(Make.Node(null, "GameManager"));
		m.startPlanet = 1;
		m.startZone = 0;
		m.difficulty = GameManager.DIFFICULTY.EASY;
		m.enemyLife = new float[] { 1f, 1.5f, 2f, 3f };
		m.enemyFireRate = new float[] { 1f, 1.25f, 1.5f, 2f };
		m.enemyBulletSpeed = new float[] { 1f, 1.2f, 1.4f, 1.6f };
		m.enemyBulletQuantity = new float[] { 0.25f, 0.5f, 0.75f, 1f };
		m.bossData = new BossData[3];
		for (int i = 0; i < 3; i++)
			m.bossData[i] = new BossData { planet = i + 1, zone = GameManager.MAX_ZONE, blocTarget = 5 };
		return m;
	}
}
