/*
 * Builds the whole Game scene in one call. Build lays the interface under the UI root, raising
 * Make.depth before each group: HUD 0 to 2, tutorial 10, the four pages 20, the menus' popup and
 * loading overlay 30. Managers then adds the play objects in a fixed order: audio and cameras
 * first, then the pool, whose list GamePrefabs.Build creates before BossPrefabs and TutoPrefabs
 * add to it and to the music library, then the squadron, inputs, scrolling and ads. The HUD
 * handler made first is handed on to Managers, which hangs the debug flashes under it.
 */
using System.Collections.Generic;
using UnityEngine;
using BT = MenuButton.ButtonType;

/// <summary>
/// Scene 3, Game: the in-game interface (score, multiplier, progress, bomb, pause button, the ship
/// bar "Button_ShipSelect#0".."#3"), the pause, tutorial, continue, game-over and good-job pages,
/// the play managers and the Director, which loads the selected level in its Awake and so comes
/// last. Page buttons are named as the code reads them: Button_Resume, Button_Restart, Button_Home,
/// Button_Sound, Button_OtherGames (pause), Button_Retry, Button_Home (game over), Button_Yes,
/// Button_No (continue), Button_Continue, Button_Home (good job); the pause button is Button_Pause
/// and the bomb Button_Bomb, as InGameUIEventHandler dispatches them.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Name prefixes of the scrolling blocks ("Planet01_Bloc_01" and on). Index 2 gets the clouds
	/// in GamePrefabs.Build, and the length also sets the count of musics and ambiances below.
	/// </summary>
	static readonly string[] Planets = { "Planet01", "Planet02", "Planet03" };
	/// <summary>
	/// Indexed by ship i for the icon names ("Weapon_Laser", "Weapon_Laser_Off"), in the same order
	/// as the weapons 0..3 that GamePrefabs.Ship builds.
	/// </summary>
	static readonly string[] WeaponNames = { "Laser", "Homing", "Spread", "Blade" };
	/// <summary>
	/// GamePrefabs.Build makes Blocks + 1 blocks a planet (01..05), while each ScrollBloc counts 4.
	/// Block 05 is the one BossPrefabs looks up as its arena.
	/// </summary>
	const int Blocks = 4;

	public static void Build()
	{
		Kept.Ensure();
		GamePrefabs.Layers();
		Make.depth = 0;
		Transform root = Scenes.UIRoot();
		// NGUI's UIRoot scales its tree to the UI camera (2 units a screen height); the ship camera is the main one.
		root.localScale = Vector3.one * (2f / Screen.height);
		Camera uiCamera = root.Find("Camera").GetComponent<Camera>();
		// Untagged so that Camera.main finds the ship camera, which Managers tags MainCamera, and
		// not this one.
		uiCamera.tag = "Untagged";

		InGameUIEventHandler hud = Hud(root);
		// Each later group is built at a higher Make.depth than the HUD before it.
		Make.depth = 10;
		Tuto(root);
		Make.depth = 20;
		Pause(root);
		GameOver(root);
		Continue(root);
		GoodJob(root);
		Make.depth = 30;
		// The menus' popup (every few good jobs) and loading overlay, as the game scene holds them too.
		MenusScene.Ask4Rate(root);
		MenusScene.LoadingMenu(root);

		// Runs after every page exists, because the hud handler and the UI camera it takes are
		// made above.
		Managers(hud, uiCamera);
		Scenes.Done(root);
	}

	static InGameUIEventHandler Hud(Transform root)
	{
		GameObject go = Make.Node(root, "InGameUI");
		Transform t = go.transform;
		InGameUIEventHandler hud = Make.Add<InGameUIEventHandler>(go);
		hud.selectTime = 0.5f;
		// The fader is switched active here, so the mask starts shown.
		hud.TextureMask = Make.Fader(t, "Mask", 0.4f, true);
		hud.TextureMask.gameObject.SetActive(true);
		Make.depth = 1;
		// The top row stacks 30 units apart: score at 375, multiplier at 345, progress at 315.
		hud.ScoreLabel = Make.Text(t, "Score", 0, 375, "0000000000");
		hud.MultiplyLabel = Make.Text(t, "Multiply", 0, 345, "x1");

		LevelProgress progress = Make.Add<LevelProgress>(Make.Node(t, "Progress", 0, 315));
		// Start and bar both begin at x -180 and the flag sits at 180; the ship marker starts 10
		// units right of the start.
		progress.start = Make.Sprite(progress.transform, "Start", -180, 0, "Progress_Start", 20, 20);
		progress.flag = Make.Sprite(progress.transform, "Flag", 180, 0, "Progress_Flag", 20, 20);
		progress.bar = Make.Sprite(progress.transform, "Bar", -180, 0, "Progress_Bar", 10, 6);
		progress.ship = Make.Sprite(progress.transform, "Ship", -170, 0, "Progress_Ship", 20, 20);

		UISprite bombSprite = Make.Sprite(t, "Button_Bomb", 195, 345, "Bomb_Button", 70, 70);
		GameObject bombGo = bombSprite.gameObject;
		Make.Add<BoxCollider>(bombGo);
		// The click goes to hud.ClickGameobject with the bomb's own GameObject as its argument,
		// filled in by Param. The BoxCollider is what lets NGUI touch it.
		Make.Add<UIButton>(bombGo).onClick.Add(Param(new EventDelegate(hud, "ClickGameobject"), bombGo));
		BombButton bomb = hud.bomb = Make.Add<BombButton>(bombGo);
		bomb.rotationSpeed = 3;
		bomb.rotationWidget = Make.Sprite(bombGo.transform, "Rotation", 0, 0, "Bomb_Rotation", 90, 90);
		UISprite flash = Make.Sprite(bombGo.transform, "Flash", 0, 0, "Bomb_Flash", 90, 90);
		flash.alpha = 0;
		// The flash starts invisible and fades from 1 to 0 over 0.5 s whenever bomb.fader plays
		// it.
		Make.Fade(flash.gameObject, 1, 0, 0.5f);
		bomb.fader = Make.Transition(flash.gameObject);

		GameObject pauseGo = Make.Node(t, "PauseButton", -240, 345);
		GameObject contener = Make.Node(pauseGo.transform, "Contener");
		PauseButton pause = hud.pause = Make.Add<PauseButton>(pauseGo);
		pause.contener = contener;
		pause.labelRes = "res_pause";
		pause.maxWidth = 120;
		pause.curve = GamePrefabs.Line();
		pause.background = Make.Sprite(contener.transform, "Background", 0, 0, "Pause_Background", 160, 60);
		pause.label = Make.Text(contener.transform, "Label", 10, 0, "");
		// The touch area is a 150 by 60 widget offset 75 to the right inside the container. Its
		// collider starts disabled, so the pause cannot be pressed until something enables it.
		UIWidget press = Make.Widget(contener.transform, "Button_Pause", 75, 0);
		press.width = 150;
		press.height = 60;
		Make.Add<BoxCollider>(press.gameObject).enabled = false;
		Make.Add<PauseButtonPress>(press.gameObject).target = press.gameObject;

		UIBar bar = hud.bar = Make.Add<UIBar>(Make.Node(t, "Bar", 0, -350));
		// Both bar panels start at alpha 0 and fade in over 0.2 s through their transitions.
		bar.barOn = Panel(bar.transform, "BarOn", "Bar_On");
		bar.barOff = Panel(bar.transform, "BarOff", "Bar_Off");

		Make.depth = 2;
		// Shares y -350 with the bar, one depth above it.
		GameObject selectorGo = Make.Node(t, "ShipSelector", 0, -350);
		ShipSelector selector = hud.selector = Make.Add<ShipSelector>(selectorGo);
		selector.maxLevel = 4;
		selector.powerPerLevel = 0.5f;
		// Five powers for maxLevel 4, one for each level 0..4, each step 0.5 apart like
		// powerPerLevel.
		selector.LevelsPower = new float[] { 1f, 1.5f, 2f, 2.5f, 3f };
		selector.indicators = new ShipIndicator[4];
		for (int i = 0; i < 4; i++)
			selector.indicators[i] = Indicator(selectorGo.transform, i);
		// A 480 by 110 collider over the whole ship bar at depth 9, kept as lockCollider.
		UIWidget lockWidget = Make.Widget(selectorGo.transform, "Lock");
		lockWidget.width = 480;
		lockWidget.height = 110;
		lockWidget.depth = 9;
		Make.Add<BoxCollider>(lockWidget.gameObject);
		selector.lockCollider = lockWidget.gameObject;
		return hud;
	}

	static EventDelegate Param(EventDelegate d, Object value)
	{
		// Sets the delegate's first parameter, so the same method can be told which GameObject was
		// clicked.
		d.parameters[0].obj = value;
		return d;
	}

	/// <summary>A sprite coming in and out by its alpha, deactivated once out.</summary>
	static TransitionWidget Panel(Transform parent, string name, string sprite)
	{
		UISprite s = Make.Sprite(parent, name, 0, 0, sprite, 480, 110);
		s.alpha = 0;
		Make.Fade(s.gameObject, 0, 1, 0.2f);
		// Declared before the call so the lambda can capture it and commit the very transition it
		// belongs to once the fade ends.
		TransitionWidget tw = null;
		tw = Make.Transition(s.gameObject, () => tw.CommitTransition());
		return tw;
	}

	/// <summary>Ship i's button: its circle, power gauges, weapon icons, destroyed bar and level dots.</summary>
	static ShipIndicator Indicator(Transform parent, int i)
	{
		// x = -150 + 100 * i puts the four buttons at -150, -50, 50 and 150; the "#i" suffix is
		// the name InGameUIEventHandler reads.
		UIWidget w = Make.Widget(parent, "Button_ShipSelect#" + i, -150 + 100 * i, 0);
		w.width = w.height = 80;
		Make.Add<BoxCollider>(w.gameObject);
		ShipIndicator ind = Make.Add<ShipIndicator>(w.gameObject);
		Transform t = w.transform;
		ind.circleBG = Make.Sprite(t, "Circle", 0, 0, "Ship_Circle", 80, 80);
		Make.Fade(ind.circleBG.gameObject, 0.5f, 1, 0.3f);
		Make.Transition(ind.circleBG.gameObject);
		ind.meter = Gauge(t, "Meter", "Gauge_On");
		ind.meterOff = Gauge(t, "MeterOff", "Gauge_Off");
		ind.weapon = Make.Sprite(t, "Weapon", 0, 0, "Weapon_" + WeaponNames[i], 40, 40);
		ind.weaponOff = Make.Sprite(t, "WeaponOff", 0, 0, "Weapon_" + WeaponNames[i] + "_Off", 40, 40);
		ind.destroyBar = Appear(t, "Destroyed", 0, 0, "Ship_Destroyed", 80, 10);
		ind.dots = new UISprite[4];
		for (int d = 0; d < 4; d++)
			ind.dots[d] = Appear(t, "Dot" + (d + 1), -24 + 16 * d, -45, "Level_Dot", 10, 10);
		return ind;
	}

	static UISprite Gauge(Transform parent, string name, string sprite)
	{
		UISprite s = Make.Sprite(parent, name, 0, 0, sprite, 70, 70);
		// The PowerGauge keeps a reference to its own sprite and moves along a linear curve.
		PowerGauge g = Make.Add<PowerGauge>(s.gameObject);
		g.gauge = s;
		g.curve = GamePrefabs.Line();
		return s;
	}

	/// <summary>A sprite hidden until its transition brings it in.</summary>
	static UISprite Appear(Transform parent, string name, float x, float y, string sprite, int w, int h)
	{
		UISprite s = Make.Sprite(parent, name, x, y, sprite, w, h);
		s.alpha = 0;
		Make.Fade(s.gameObject, 0, 1, 0.3f);
		Make.Transition(s.gameObject);
		return s;
	}

	static void Tuto(Transform root)
	{
		UIWidget w = Make.Widget(root, "TutoUI");
		TutoUI tuto = Make.Add<TutoUI>(w.gameObject);
		Make.Fade(w.gameObject, 0, 1, 0.5f);
		// The fade's end calls tuto.onFinish.
		Make.Transition(w.gameObject, tuto.onFinish);
		Make.Label(w.transform, "Text", 0, 100, "res_tuto_hold");
	}

	/// <summary>A page's dark background fading to alpha, its end joined to the page.</summary>
	static GameObject Background(Transform page, string name, float alpha, EventDelegate.Callback onFinish)
	{
		UITexture t = Make.Texture(page, name, 0, 0, "Textures/Black");
		// Starts black at alpha 0 and fades up to the page's alpha (0.7 for pause, 0.8 for the
		// others) over 0.4 s. On the end it commits its own transition and then calls the page's
		// callback.
		t.color = new Color(0, 0, 0, 0);
		Make.Fade(t.gameObject, 0, alpha, 0.4f);
		TransitionWidget tw = null;
		tw = Make.Transition(t.gameObject, () => tw.CommitTransition(), onFinish);
		return t.gameObject;
	}

	/// <summary>A page title sliding down into place while it fades in.</summary>
	static GameObject Title(Transform page, string key, float y, EventDelegate.Callback onFinish)
	{
		GameObject go = Make.Label(page, "Title", 0, y, key).gameObject;
		// Starts 100 units above its place and slides down over 0.5 s, as long as its fade-in.
		Make.Move(go, new Vector3(0, y + 100, 0), new Vector3(0, y, 0), 0.5f);
		Make.Fade(go, 0, 1, 0.5f);
		Make.Transition(go, onFinish);
		return go;
	}

	static MenuButton Button(Transform page, BT type, float y, string key, System.Action<MenuButton> click, string name)
	{
		return Make.Button<MenuButton>(page, type, 0, y, "Button_Large", key, click, name: name);
	}

	static void Also(MenuButton b, System.Action<GameObject> onFinish)
	{
		// Hooks the button's alpha tween end, so the page's onFinish hears from that button as
		// well as from its background and title.
		EventDelegate.Add(b.GetComponent<TweenAlpha>().onFinished, () => onFinish(b.gameObject));
	}

	static void Pause(Transform root)
	{
		GameObject go = Make.Node(root, "PauseUI");
		PauseUI pause = Make.Add<PauseUI>(go);
		Transform t = go.transform;
		// One handler serves every button on the page; they differ by their ButtonType.
		System.Action<MenuButton> click = pause.clickHandler;
		pause.background = Background(t, "PauseBG", 0.7f, pause.onFinish);
		// Starts on the Sound_Off sprite; spriteOn and spriteOff are the two the toggle swaps
		// between.
		ToggleButton sound = Make.Button<ToggleButton>(t, BT.PAUSE_SOUND, 0, 150, "Sound_Off", null, click, w: 80, h: 80, name: "Button_Sound");
		sound.sprite = sound.GetComponent<UISprite>();
		sound.spriteOn = "Sound_On";
		sound.spriteOff = "Sound_Off";
		pause.buttonSound = sound;
		// Buttons step down 90 units: sound at 150, then resume 60, home -30, restart -120, other
		// games -210.
		pause.buttonResume = Button(t, BT.PAUSE_RESUME, 60, "res_resume", click, "Button_Resume");
		pause.buttonHome = Button(t, BT.PAUSE_HOME, -30, "res_home", click, "Button_Home");
		pause.buttonRestart = Button(t, BT.PAUSE_RESTART, -120, "res_restart", click, "Button_Restart");
		pause.buttonOtherGames = Button(t, BT.PAUSE_OTHERGAMES, -210, "res_moregames", click, "Button_OtherGames");
		pause.zoneLabel = Make.Label(t, "Zone", 0, 260, "");
		Make.Fade(pause.zoneLabel.gameObject, 0, 1, 0.3f);
		pause.labelTrans = Make.Transition(pause.zoneLabel.gameObject);
	}

	static GameObject Particles(Transform page)
	{
		GameObject go = Make.Node(page, "Particles");
		Make.Add<ParticleSystem>(go);
		go.SetActive(false);
		return go;
	}

	static void GameOver(Transform root)
	{
		GameObject go = Make.Node(root, "GameOverUI");
		GameOverUI over = Make.Add<GameOverUI>(go);
		Transform t = go.transform;
		System.Action<MenuButton> click = over.clickHandler;
		// Each part hands itself to onFinish, so the page can tell which fade ended.
		over.background = Background(t, "GameOverBG", 0.8f, () => over.onFinish(over.background));
		over.title = Title(t, "res_gameover", 200, () => over.onFinish(over.title));
		over.particles = Particles(t);
		over.particlesMat = new Material[] { new Material { name = "GameOver_Particles" } };
		over.buttonRetry = Button(t, BT.GAMEOVER_RETRY, -50, "res_retry", click, "Button_Retry");
		over.buttonHome = Button(t, BT.GAMEOVER_HOME, -140, "res_home", click, "Button_Home");
		Also(over.buttonRetry, over.onFinish);
	}

	static void Continue(Transform root)
	{
		GameObject go = Make.Node(root, "ContinueAdsUI");
		ContinueAdsUI cont = Make.Add<ContinueAdsUI>(go);
		Transform t = go.transform;
		System.Action<MenuButton> click = cont.clickHandler;
		// Reuses the game-over background's name.
		cont.background = Background(t, "GameOverBG", 0.8f, () => cont.onFinish(cont.background));
		cont.title = Title(t, "res_continue_title", 200, () => cont.onFinish(cont.title));
		cont.text = Make.Label(t, "Text", 0, 100, "res_continue_text").gameObject;
		Make.Fade(cont.text, 0, 1, 0.4f);
		Make.Transition(cont.text);
		cont.particles = Particles(t);
		cont.particlesMat = new Material[] { new Material { name = "Continue_Particles" } };
		cont.buttonRetry = Button(t, BT.CONTINUE_YES, -50, "res_yes", click, "Button_Yes");
		// Built with an empty key; its TranslatedLabel is kept as quitLabel so the page can set
		// the text itself.
		cont.buttonHome = Button(t, BT.CONTINUE_NO, -140, "", click, "Button_No");
		cont.quitLabel = cont.buttonHome.GetComponentInChildren<TranslatedLabel>();
		Also(cont.buttonRetry, cont.onFinish);
	}

	static void GoodJob(Transform root)
	{
		GameObject go = Make.Node(root, "GoodJobUI");
		GoodJobUI job = Make.Add<GoodJobUI>(go);
		Transform t = go.transform;
		System.Action<MenuButton> click = job.clickHandler;
		job.background = Background(t, "Background", 0.8f, () => job.onFinish(job.background));
		job.title = Title(t, "res_goodjob", 250, () => job.onFinish(job.title));
		job.level = Make.Label(t, "Level", 0, 160, "");
		job.hardness = Make.Label(t, "Hardness", 0, 120, "");

		UIWidget row = Make.Widget(t, "Stars", 0, 40);
		Make.Fade(row.gameObject, 0, 1, 0.3f);
		// The stars row's fade end calls job.testAsk4Rate, the hook for the popup built at depth
		// 30.
		Make.Transition(row.gameObject, job.testAsk4Rate);
		GoodjobStars stars = job.stars = Make.Add<GoodjobStars>(row.gameObject);
		stars.stars = new LevelStar[GameManager.ZONE_STARS];
		for (int i = 0; i < stars.stars.Length; i++)
		{
			// Star i sits at x -70 + 70 * i, so three stars would land at -70, 0 and 70; the full
			// sprite stays hidden until its transition.
			LevelStar star = stars.stars[i] = Make.Add<LevelStar>(Make.Node(row.transform, "Star" + (i + 1), -70 + 70 * i, 0));
			star.starBG = Make.Sprite(star.transform, "Empty", 0, 0, "Star_Empty", 60, 60);
			star.starOn = Appear(star.transform, "Full", 0, 0, "Star_Full", 60, 60);
		}
		job.score = Make.Text(t, "Score", 0, -40, "");
		job.best = Make.Label(t, "Best", 0, -80, "res_best").GetComponent<UILabel>();
		// The best-score label starts hidden.
		job.best.gameObject.SetActive(false);
		job.buttonContinue = Button(t, BT.GOODJOB_CONTINUE, -180, "res_continue", click, "Button_Continue");
		job.buttonHome = Button(t, BT.GOODJOB_HOME, -270, "res_home", click, "Button_Home");
		// Here the home button, not continue, reports its fade end.
		Also(job.buttonHome, job.onFinish);
	}

	/// <summary>The debug panel's bar or beat flash: a white screen, seen only while its fade runs.</summary>
	static UITweener Flash(Transform parent, string name)
	{
		UISprite s = Make.Sprite(parent, name, 0, 0, "Flash", 480, 800);
		s.alpha = 0;
		// Starts invisible; each play flashes it to 0.3 and back to 0 over 0.2 s.
		return Make.Fade(s.gameObject, 0.3f, 0, 0.2f);
	}

	/// <summary>The managers of play, the cameras, the bounds, the pool, the squadron and the Director last.</summary>
	static void Managers(InGameUIEventHandler hud, Camera uiCamera)
	{
		Scenes.Manager();
		Make.Add<EditorTimeSkip>(Make.Node(null, "EditorTimeSkip")).TimeSkip = 0;
		Make.Add<TimeHelper>(Make.Node(null, "TimeHelper"));
		DebugMode debug = Make.Add<DebugMode>(Make.Node(null, "DebugMode"));
		debug.MusicEnabled = debug.PlayerWeaponsEnabled = debug.FormationEnabled = true;
		debug.TweenBar = Flash(hud.transform, "FlashBar");
		debug.TweenBeat = Flash(hud.transform, "FlashBeat");
		// One material shared by every enemy bullet, since GamePrefabs.Build sets it as their
		// sharedMaterial. The cycle steps it through red, orange and yellow.
		Material bulletMaterial = new Material { name = "Enemy_Bullet" };
		MaterialColorCycle cycle = Make.Add<MaterialColorCycle>(Make.Node(null, "MaterialColorCycle"));
		cycle.Materials.Add(bulletMaterial);
		cycle.Colors = new Color[] { Make.Rgb(1, 0, 0), Make.Rgb(1, 0.6f, 0), Make.Rgb(1, 1, 0) };
		Make.Add<FpsCounter>(Make.Node(null, "FpsCounter"));

		// One music and one ambiance a planet (index 0: the tutorial's), the music a clip looping forever.
		GameObject music = Make.Node(null, "MusicSource");
		Make.Add<AudioSource>(music);
		MusicSource source = Make.Add<MusicSource>(music);
		MusicLibrary library = Make.Add<MusicLibrary>(Make.Node(null, "MusicLibrary"));
		source.MusicList = new List<string>();
		library.Musics = new List<Music>();
		// The loop runs to Planets.Length inclusive, so there are four musics, music_planet0..3,
		// each a 60 s clip with BaseNbLoops -1.
		for (int p = 0; p <= Planets.Length; p++)
		{
			string name = "music_planet" + p;
			source.MusicList.Add(name);
			library.Musics.Add(new Music { name = name, MusicName = name, BaseNbLoops = -1,
				SubSequences = new List<Sequence> { new ClipSequence { name = name, Clip = Make.Clip(name, 60) } } });
		}
		SoundMaestro maestro = Make.Add<SoundMaestro>(Make.Node(null, "SoundMaestro"));
		// Ambiances ambiance_planet0..3 are built the same way, as 20 s clips.
		for (int p = 0; p <= Planets.Length; p++)
			maestro.Ambiances.Add(Make.Clip("ambiance_planet" + p, 20));

		// Ship and bullet cameras look at (0, 250): shaking moves them around that point.
		Transform rig = Make.Node(null, "Cameras", 0, 250).transform;
		// The ship camera and the bullet camera share the rig at (0, 250). Orthographic size 400
		// is Unity's half height, so they see y -150 to 650.
		Camera shipCamera = WorldCamera(rig, "ShipCamera");
		shipCamera.tag = "MainCamera";
		Camera sceneryCamera = Make.Add<Camera>(Make.Node(null, "SceneryCamera"));
		sceneryCamera.orthographic = false;
		Game game = Make.Add<Game>(Make.Node(null, "Game"));
		game.shipCamera = shipCamera;
		game.bulletCam = WorldCamera(rig, "BulletCamera");
		game.scenaryCam = sceneryCamera;
		game.UICam = game.MenuCam = uiCamera;
		// The shake falls linearly from full to nothing over 0.5 s, at intensity 8.
		game.shakeCurve = GamePrefabs.Line(1, 0);
		game.shakeDuration = 0.5f;
		game.shakeIntensity = 8;

		GameObject bounds = Make.Node(null, "GameBounds", 0, 250);
		// The OOB tag and BoundsLayer; Layers() made the player layer ignore this layer.
		bounds.tag = "OOB";
		bounds.layer = GamePrefabs.BoundsLayer;
		GameBounds gb = Make.Add<GameBounds>(bounds);
		gb.BoundsThickness = 50;
		gb.BoundsMargin = 100;
		gb.OffsetYCollider = 0.5f;
		// Four bare colliders, left for GameBounds to place with its thickness of 50 and margin of
		// 100.
		for (int i = 0; i < 4; i++)
			Make.Add<BoxCollider2D>(bounds);

		Score score = Make.Add<Score>(Make.Node(null, "Score"));
		score.ChainDuration = 2;

		GameObject ship;
		Pool pool = Make.Add<Pool>(Make.Node(null, "Pool"));
		// Must come before the two Adds, because BossPrefabs.Add finds "Enemy_Bullet" and
		// "Planet0p_Bloc_05" in this list. Both Adds also need library.Musics to exist, which it
		// does from above.
		pool.Prefabs = GamePrefabs.Build(Planets, Blocks, bulletMaterial, out ship);
		BossPrefabs.Add(pool.Prefabs, library);
		TutoPrefabs.Add(pool.Prefabs, library);

		GameObject squadronGo = Make.Node(null, "Squadron");
		Squadron squadron = Make.Add<Squadron>(squadronGo);
		// The ship prefab is built unpooled, so only the squadron holds it.
		squadron.PrefabShip = ship;
		squadron.ShipDistance = 60;
		PlayerRespawn respawn = squadron.Respawn = Make.Add<PlayerRespawn>(squadronGo);
		// Respawn starts disabled.
		respawn.enabled = false;
		List<Keyframe> blink = new List<Keyframe>();
		for (int k = 0; k <= 10; k++)
			blink.Add(new Keyframe(k / 10f, k % 2 == 1 || k == 10 ? 1 : 0));
		respawn.curve = new AnimationCurve(blink.ToArray());

		GameObject inputs = Make.Node(null, "PlayerInputs");
		PlayerInputs pi = Make.Add<PlayerInputs>(inputs);
		pi.TouchAccelerationCurve = GamePrefabs.Line();
		pi.MaxTouchDelta = 40;
		pi.SensibilityFactor = 40;
		pi.PositionElasticity = 25;
		pi.DirectControl = true;
		// Touch positions are read through the UI camera, not the ship camera.
		pi.mycam = uiCamera;
		Make.Add<AnimationSystem>(inputs);

		Scrolling scrolling = Make.Add<Scrolling>(Make.Node(null, "Scrolling"));
		scrolling.Blocks = new List<ScrollingBlock>();
		scrolling.SceneryCamera = sceneryCamera;
		scrolling.FovCurve = GamePrefabs.Line();
		scrolling.FovCurveDuration = 60;
		scrolling.MinFov = 60;
		scrolling.MaxFov = 70;
		scrolling.blocsList = new ScrollBloc[Planets.Length];
		for (int p = 0; p < Planets.Length; p++)
			scrolling.blocsList[p] = new ScrollBloc { name = Planets[p], count = Blocks, speed = 60 + 20 * p };

		UnityAdsManager ads = Make.Add<UnityAdsManager>(Make.Node(null, "UnityAdsManager"));
		ads.continueNb = 1;
		// Added after everything above, since its Awake loads the level.
		Make.Add<Director>(Make.Node(null, "Director"));
	}

	static Camera WorldCamera(Transform rig, string name)
	{
		GameObject go = Make.Node(rig, name);
		// Sits 500 units in front of the rig so the world at z 0 is in view.
		go.transform.localPosition = new Vector3(0, 0, -500);
		Camera c = Make.Add<Camera>(go);
		c.orthographicSize = 400;
		return c;
	}
}
