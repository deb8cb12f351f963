/*
 * Builds the Menus scene under one UI root. It adds a scrolling background, then each page, popup
 * and overlay through a helper that creates the widgets, tweens and TransitionWidgets and assigns
 * them to the page component's fields and callbacks. Make.depth is read when each widget is
 * created, so Build sets it before each group: pages at 0, level at 5, settings and quit at 10,
 * popups at 20 and the loading overlay at 30. Some steps depend on each other. The back button
 * made by World is reused by Level, the remove-ads popup must exist before Settings takes it, and
 * InAppManager is added last.
 */
using UnityEngine;
using BT = MenuButton.ButtonType;

/// <summary>
/// Scene 2, Menus: the scrolling background, the home, world, level, settings and quit pages, the
/// social, ask-for-rate and remove-ads popups and the loading overlay, joined as in the editor.
/// Buttons are named after their ButtonType (the world and level pages share COMMON_BACK); the
/// zones are "Zone 1".."Zone 10", the planet WORLD_PLANET, the app of the day AOTD.
/// </summary>
public static class MenusScene
{
	/// <summary>
	/// These are slide start points handed to the home page's Start and More Games buttons.
	/// </summary>
	static readonly Vector3 FromLeft = new Vector3(-500, 0, 0), FromRight = new Vector3(500, 0, 0);
	/// <summary>
	/// These names are handed to WorldSelectUI as planetsNames.
	/// </summary>
	static readonly string[] PlanetNames = { "Aurora", "Pyros", "Glacia" };
	// Per hardness: easy, medium, hard, extreme.
	static readonly Color[] HardnessColors = { Make.Rgb(0.3f, 0.9f, 0.4f), Make.Rgb(1f, 0.85f, 0.2f), Make.Rgb(1f, 0.5f, 0.1f), Make.Rgb(0.95f, 0.2f, 0.2f) };
	/// <summary>
	/// The selected and locked colours use the same four-slot order as HardnessColors, and each
	/// zone gets all three arrays.
	/// </summary>
	static readonly Color[] SelectedColors = { Make.Rgb(0.7f, 1f, 0.75f), Make.Rgb(1f, 0.95f, 0.6f), Make.Rgb(1f, 0.75f, 0.5f), Make.Rgb(1f, 0.6f, 0.6f) };
	static readonly Color[] LockedColors = { Make.Rgb(0.2f, 0.45f, 0.25f), Make.Rgb(0.5f, 0.45f, 0.15f), Make.Rgb(0.5f, 0.3f, 0.1f), Make.Rgb(0.5f, 0.15f, 0.15f) };

	public static void Build()
	{
		Kept.Ensure();
		Scenes.Manager();
		Make.depth = 0;
		Transform root = Scenes.UIRoot();
		UITexture bgTexture = Make.Texture(root, "Background", 0, 0, "Textures/Menu_Background");
		// A depth of -10 keeps the background under every other widget, since their depths start
		// at 0.
		bgTexture.depth = -10;
		ScrollBackground bg = Make.Add<ScrollBackground>(bgTexture.gameObject);
		bg.vScrollSpeed = 0.02f;
		bg.hScrollSpeed = bg.planetScrollSpeed = 1.5f;
		bg.hScrollDelta = 0.25f;
		bg.planetScrollDelta = 0.1f;
		// A linear curve running from (0,0) to (1,1).
		bg.hCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		HomeUI home = Home(root, bg);
		// World returns its COMMON_BACK button so Level can share the same object instead of
		// making a second one.
		MenuButton back;
		World(root, bg, out back);
		Make.depth = 5;
		Level(root, back);
		Make.depth = 20;
		home.socialPopup = Social(root);
		Ask4Rate(root);
		// Built before Settings because Settings stores this popup as its restorePopup.
		RemoveAdsPopup restore = RemoveAds(root);
		Make.depth = 10;
		Settings(root, bg, restore);
		Quit(root, bg);
		Make.depth = 30;
		LoadingMenu(root);
		// Last: its OnEnable asks every page for its state.
		Make.Add<InAppManager>(Make.Node(null, "InAppManager")).removeAds = new InAppRef { identifier = Kept.RemoveAdsId };
		Scenes.Done(root);
	}

	/// <summary>The page's slide (set by nextStage/previousStage) ending on the stage's onFinish.</summary>
	static void Stage(MenuStage stage, ScrollBackground bg)
	{
		stage.background = bg;
		Make.Move(stage.gameObject, Vector3.zero, Vector3.zero, 0.5f);
		// Transition attaches onFinish to the first UITweener on the object, which here is the
		// Move just added. A Transition call with no tween already present would fail on
		// tweens[0].
		Make.Transition(stage.gameObject, stage.onFinish);
	}

	static HomeUI Home(Transform root, ScrollBackground bg)
	{
		GameObject page = Make.Node(root, "Home");
		HomeUI home = Make.Add<HomeUI>(page);
		Stage(home, bg);
		Transform t = page.transform;
		// The handler can be bound directly because home already exists. Compare World, which has
		// to use a lambda.
		System.Action<MenuButton> click = home.clickHandler;
		UISprite title = Make.Sprite(t, "Title", 0, 250, "Title", 400, 160);
		Make.Fade(title.gameObject, 0, 1, 1);
		TransitionWidget titleIn = null;
		// titleIn is declared before the call so the lambda can pass the widget that Transition
		// returns. The lambda only runs after the fade ends, by which time titleIn is set.
		titleIn = Make.Transition(title.gameObject, () => home.onMenuFinish(titleIn));
		home.title = title.gameObject;
		home.buttonStart = Make.Button(t, BT.HOME_START, 0, 60, "Button_Large", "res_start", click, slide: FromLeft);
		home.buttonMoreGames = Make.Button(t, BT.HOME_MOREGAMES, 0, -30, "Button_Large", "res_moregames", click, slide: FromRight);
		home.buttonRemoveAds = Make.Button(t, BT.REMOVE_ADS, 170, 350, "Button_NoAds", "res_removeads", click, w: 120);
		home.buttonSettings = Make.Button(t, BT.HOME_SETTINGS, -180, -230, "Button_Settings", null, click, w: 80, h: 80);
		home.buttonSocial = Make.Button(t, BT.HOME_SOCIAL, -90, -230, "Button_Round", null, click, w: 80, h: 80);
		// The social button's icon starts on the off sprite, and HomeUI also receives that icon's
		// object as socialIcon.
		home.buttonSocial.icon = Make.Sprite(home.buttonSocial.transform, "Icon", 0, 0, "Icon_Gamecenter_off", 50, 50);
		home.socialIcon = home.buttonSocial.icon.gameObject;
		// This button is named "AOTD" and given the PAUSE_MUSIC type. It has a null click, so
		// OnClick adds a UIButton with no click delegate, and its behaviour comes from the
		// AppOfTheDay component added next.
		home.buttonAOTD = Make.Button<MenuButton>(t, BT.PAUSE_MUSIC, 0, -230, "Button_Round", null, null, w: 80, h: 80, name: "AOTD");
		home.aotd = Make.Add<AppOfTheDay>(home.buttonAOTD.gameObject);
		home.aotd.spriteButton = Make.Add<UITexture>(Make.Node(home.buttonAOTD.transform, "Icon"));
		home.buttonFB = Make.Button(t, BT.HOME_FACEBOOK, 90, -230, "Button_Facebook", null, click, w: 80, h: 80);
		home.buttonShare = Make.Button(t, BT.HOME_SHARE, 180, -230, "Button_Share", null, click, w: 80, h: 80);
		home.buttonNewsLetter = Make.Button(t, BT.HOME_NEWSLETTER, -110, -330, "Button_Medium", "res_newsletter", click, w: 200);
		home.buttonPromoSquadron = Make.Button(t, BT.HOME_PROMO_SQUADRON, 110, -330, "Button_Promo", "res_promo", click, w: 200);
		return home;
	}

	/// <summary>
	/// Built apart and put in the scene last: WorldSelectUI.Awake uses its parts (the labels, the
	/// selector) and then hides the page, so they wake first.
	/// </summary>
	static void World(Transform root, ScrollBackground bg, out MenuButton back)
	{
		// The page node has no parent until the end of World.
		GameObject page = Make.Node(null, "World");
		Transform t = page.transform;
		WorldSelectUI world = null;
		// A lambda is used because world is still null here. It is assigned only after the buttons
		// that use this click exist, and the lambda reads it when clicked.
		System.Action<MenuButton> click = b => world.clickHandler(b);

		UIWidget names = Make.Widget(t, "PlanetLabels", 0, 290);
		Make.Fade(names.gameObject, 0, 1, 0.3f);
		PlanetLabel labels = Make.Add<PlanetLabel>(names.gameObject);
		labels.planetName = Make.Text(names.transform, "Name", 0, 30, "");
		labels.bestScore = Make.Text(names.transform, "Completion", 0, -20, "");
		// The labels fade in over 0.3 s, and their end runs PlanetLabel.onFinish.
		Make.Transition(names.gameObject, labels.onFinish);

		UITexture texture = Make.Texture(t, "WORLD_PLANET", 0, 60, "Textures/Planets/Level_01", 300, 300);
		Make.Box(texture.gameObject, 300, 300);
		PlanetSprite planet = Make.Add<PlanetSprite>(texture.gameObject);
		planet.type = BT.WORLD_PLANET;
		planet.disabledSprite = "";
		// A click passes the PlanetSprite itself to the page's handler, the same way a MenuButton
		// passes itself.
		Make.OnClick(texture.gameObject, () => world.clickHandler(planet));
		// The planet slides from x=600 to x=0 at y=60 over 0.4 s.
		Make.Move(texture.gameObject, new Vector3(600, 60, 0), new Vector3(0, 60, 0), 0.4f);
		Make.Transition(texture.gameObject, planet.onFinish);

		UISprite bar = Make.Sprite(t, "LockBar", 0, 60, "Lock_Bar", 320, 80);
		Make.Label(bar.transform, "Label", 0, 0, "res_locked");
		Make.Fade(bar.gameObject, 0, 1, 0.3f);
		LockBar lockBar = Make.Add<LockBar>(bar.gameObject);
		Make.Transition(bar.gameObject, lockBar.onFinish);

		// The selector's point: a prefab (inactive root) that SelectBar copies three times.
		UISprite point = Make.Sprite(null, "Planet_Point", 0, 0, "Planet_Point", 20, 20);
		point.gameObject.SetActive(false);
		// The point tweens from white to half grey and shrinks to 0.6 scale. Its Transition is
		// given no callbacks.
		Make.Tint(point.gameObject, Color.white, Make.Rgb(0.5f, 0.5f, 0.5f), 0.3f);
		Make.Scale(point.gameObject, Vector3.one, new Vector3(0.6f, 0.6f, 1), 0.3f);
		Make.Transition(point.gameObject);
		SelectBar selector = Make.Add<SelectBar>(Make.Node(t, "Selector", 0, -110));
		selector.planetPoint = point.gameObject;
		// Points are placed 40 pixels apart.
		selector.pointDistance = 40;

		// shown is true, so the select button starts at the end of its fade.
		MenuButton select = Make.Button(t, BT.WORLD_SELECT, 0, -200, "Button_Large", "res_select", click, shown: true);
		select.disabledSprite = "Button_Large_Disabled";
		// This adds a second listener on the select fade, next to MenuButton.onFinish from
		// Make.Button, so the end of that one tween also reports the menu finished to the page.
		EventDelegate.Add(select.GetComponent<TweenAlpha>().onFinished, () => world.onMenuFinish());
		back = Make.Button(t, BT.COMMON_BACK, -180, -340, "Button_Back", null, click, w: 80, h: 80);
		MenuButton left = Make.Button(t, BT.WORLD_LEFT, -190, 60, "Arrow_Left", null, click, w: 60, h: 80);
		MenuButton right = Make.Button(t, BT.WORLD_RIGHT, 190, 60, "Arrow_Right", null, click, w: 60, h: 80);

		world = Make.Add<WorldSelectUI>(page);
		Stage(world, bg);
		world.planets = planet;
		world.selection = selector;
		world.lockBar = lockBar;
		world.buttonSelect = select;
		world.buttonBack = back;
		world.buttonLeft = left;
		world.buttonRight = right;
		world.labels = labels;
		world.planetsNames = PlanetNames;
		// A false second argument keeps the page's local layout when it moves under the root.
		t.SetParent(root, false);
	}

	/// <summary>LevelSelectUI comes first: it hides the page before its parts wake, as they use it.</summary>
	static void Level(Transform root, MenuButton back)
	{
		GameObject page = Make.Node(root, "Level");
		LevelSelectUI level = Make.Add<LevelSelectUI>(page);
		Transform t = page.transform;
		System.Action<MenuButton> click = level.clickHandler;
		// The shared back button gets a second click delegate, so one tap calls both the world and
		// the level page's handlers with the same button.
		EventDelegate.Add(back.GetComponent<UIButton>().onClick, () => level.clickHandler(back));
		level.buttonBack = back;

		// A black texture that starts clear and tints to 70% over 0.3 s. Its end runs
		// onFaderFinish.
		UITexture fader = Make.Texture(t, "Fader", 0, 0, "Textures/Black");
		fader.color = new Color(0, 0, 0, 0);
		Make.Tint(fader.gameObject, new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.7f), 0.3f);
		level.fader = Make.Add<FaderBlack>(fader.gameObject);
		Make.Transition(fader.gameObject, level.onFaderFinish);

		GameObject zonesObject = Make.Node(t, "Zones", 0, 20);
		// The move goes from (0,20) to the same point over 0.25 s, and its end hands the zones
		// object to LevelZones.onFinish.
		Make.Move(zonesObject, new Vector3(0, 20, 0), new Vector3(0, 20, 0), 0.25f);
		LevelZones zones = Make.Add<LevelZones>(zonesObject);
		Make.Transition(zonesObject, () => zones.onFinish(zonesObject));
		zones.decal = new Vector3(480, 0, 0);
		// Creates one zone object per zone of a world, indexed from 0.
		zones.zones = new LevelZone[GameManager.MAX_ZONE];
		for (int i = 0; i < zones.zones.Length; i++)
			zones.zones[i] = Zone(zonesObject.transform, zones, i);
		level.zones = zones;

		UIWidget texts = Make.Widget(t, "Labels", 0, 280);
		Make.Move(texts.gameObject, new Vector3(0, 280, 0), new Vector3(0, 280, 0), 0.5f);
		Make.Fade(texts.gameObject, 0, 1, 0.5f);
		Make.Transition(texts.gameObject);
		LevelLabels labels = Make.Add<LevelLabels>(texts.gameObject);
		labels.hardnessLabel = Make.Label(texts.transform, "Hardness", 0, 40, "").GetComponent<UILabel>();
		labels.zoneLabel = Make.Label(texts.transform, "Zone", 0, 0, "").GetComponent<UILabel>();
		labels.zoneScore = Make.Label(texts.transform, "Score", 0, -40, "").GetComponent<UILabel>();
		// LevelLabels uses a decal of 240, half the 480 given to the zones.
		labels.decal = new Vector3(240, 0, 0);
		labels.colors = HardnessColors;
		// The hardness names are GoodJobUI's string resources, drawn in HardnessColors.
		labels.stringRes = GoodJobUI.HARDNESS;
		level.labels = labels;

		UIWidget row = Make.Widget(Make.Node(t, "StarsHolder", 0, -200).transform, "Stars");
		Make.Move(row.gameObject, new Vector3(-300, 0, 0), Vector3.zero, 0.25f);
		Make.Fade(row.gameObject, 0, 1, 0.25f);
		LevelStars stars = Make.Add<LevelStars>(row.gameObject);
		Make.Transition(row.gameObject, stars.onFinish);
		stars.decal = new Vector3(300, 0, 0);
		stars.stars = new LevelStar[GameManager.ZONE_STARS];
		for (int i = 0; i < stars.stars.Length; i++)
		{
			// Stars are spaced 60 pixels apart from x=-60, so the first three sit at -60, 0 and
			// 60.
			LevelStar star = stars.stars[i] = Make.Add<LevelStar>(Make.Node(row.transform, "Star" + (i + 1), -60 + 60 * i, 0));
			star.starBG = Make.Sprite(star.transform, "Empty", 0, 0, "Star_Empty", 50, 50);
			star.starOn = Make.Sprite(star.transform, "Full", 0, 0, "Star_Full", 50, 50);
			Make.Fade(star.starOn.gameObject, 0, 1, 0.3f);
			Make.Transition(star.starOn.gameObject);
		}
		level.stars = stars;

		level.buttonUp = Make.Button(t, BT.ZONE_UP, -200, 320, "Arrow_Left", null, click, w: 60, h: 80);
		level.buttonDown = Make.Button(t, BT.ZONE_DOWN, 200, 320, "Arrow_Right", null, click, w: 60, h: 80);
		level.buttonGo = Make.Button(t, BT.ZONE_GO, 0, -320, "Button_Large", "res_go", click);
	}

	/// <summary>Zone i (0-based) of the level page, named "Zone i+1", its click joined to LevelZones.clickHandler(i).</summary>
	static LevelZone Zone(Transform parent, LevelZones zones, int i)
	{
		// Zones lie in rows of five. For example, i=7 gives x = -160 + 80×2 = 0 and y = 70 - 130×1
		// = -60.
		GameObject go = Make.Node(parent, "Zone " + (i + 1), -160 + 80 * (i % 5), 70 - 130 * (i / 5));
		Make.Add<CircleCollider2D>(go).radius = 35;
		// i is a parameter, so each zone's lambda keeps its own index.
		Make.OnClick(go, () => zones.clickHandler(i));
		// Each zone scales from zero with a delay of 0.03 s per index, so zone index 9 starts 0.27
		// s after zone 0.
		Make.Scale(go, Vector3.zero, Vector3.one, 0.2f, 0.03f * i);
		Make.Transition(go, () => zones.onFinish(go));
		LevelZone zone = Make.Add<LevelZone>(go);
		zone.zoneID = i;
		zone.enabledSprite = Make.Sprite(go.transform, "Enabled", 0, 0, "Zone_Circle", 70, 70);
		zone.disabledSprite = Make.Sprite(go.transform, "Disabled", 0, 0, "Zone_Disabled", 70, 70);
		zone.selectedSprite = Make.Sprite(go.transform, "Selected", 0, 0, "Zone_Selected", 80, 80);
		Make.Fade(zone.selectedSprite.gameObject, 0, 1, 0.2f);
		Make.Transition(zone.selectedSprite.gameObject, zone.onFinish);
		// The lock is a child of the disabled sprite, so deactivating the disabled sprite's object
		// hides the lock with it.
		zone.lockedSprite = Make.Sprite(zone.disabledSprite.transform, "Locked", 0, 0, "Zone_Lock", 40, 40);
		zone.bossSprite = Make.Sprite(go.transform, "Boss", 0, 0, "Zone_Boss", 50, 50);
		zone.label = Make.Text(go.transform, "Number", 0, 0, (i + 1).ToString());
		ZoneDots dots = zone.dots = Make.Add<ZoneDots>(Make.Node(go.transform, "Dots", 0, -45));
		dots.spriteOn = "Dot_On";
		dots.spriteOff = "Dot_Off";
		dots.dots = new UISprite[GameManager.ZONE_STARS];
		for (int d = 0; d < dots.dots.Length; d++)
			dots.dots[d] = Make.Sprite(dots.transform, "Dot" + (d + 1), -15 + 15 * d, 0, "Dot_Off", 10, 10);
		zone.basicColors = HardnessColors;
		zone.selectedColors = SelectedColors;
		zone.lockedColors = LockedColors;
		return zone;
	}

	static void Settings(Transform root, ScrollBackground bg, RemoveAdsPopup restore)
	{
		GameObject page = Make.Node(root, "Settings");
		SettingsUI settings = Make.Add<SettingsUI>(page);
		settings.background = bg;
		settings.restorePopup = restore;
		Transform t = page.transform;
		System.Action<MenuButton> click = settings.clickHandler;

		UISprite panel = Make.Sprite(t, "Panel", 0, 0, "Settings_Panel", 440, 760);
		Make.Fade(panel.gameObject, 0, 1, 0.3f);
		// settings.bg is the panel's TransitionWidget, and its end runs onBgFinish.
		settings.bg = Make.Transition(panel.gameObject, settings.onBgFinish);
		settings.title = Make.Label(t, "Title", 0, 300, "");
		Make.Fade(settings.title.gameObject, 0, 1, 0.3f);
		TransitionWidget titleIn = null;
		titleIn = Make.Transition(settings.title.gameObject, () => settings.onMenuFinish(titleIn));

		// Only the sound row keeps its label, in soundLabel. The other rows write theirs into the
		// local label, which is then dropped.
		settings.sound = Row(t, "Sound", 170, "res_sound", out settings.soundLabel);
		settings.buttonSound = Toggle(settings.sound.transform, BT.SETTINGS_SOUND, click);
		TranslatedLabel label;
		settings.vibration = Row(t, "Vibration", 80, "res_vibration", out label);
		settings.buttonVibration = Toggle(settings.vibration.transform, BT.SETTINGS_VIBRATION, click);
		settings.control = Row(t, "Control", -10, "res_controls", out label);
		// fade is false and the key is "", so the button has no transition of its own and its
		// label is left for the code to fill.
		settings.buttonControl = Make.Button(settings.control.transform, BT.SETTINGS_CONTROLS, 110, 0, "Button_Small", "", click, false, w: 140);
		// The restore button is a child of the control row, so it fades with that row and sits 100
		// pixels below it.
		settings.buttonRestore = Make.Button(settings.control.transform, BT.RESTORE_ADS, 0, -100, "Button_Large", "res_restore", click, false, w: 260);
		settings.buttonPolicy = Make.Button(t, BT.SETTINGS_POLICY, 0, -230, "Button_Large", "res_privacy", click, w: 260);
		settings.buttonBack = Make.Button(t, BT.COMMON_BACK, -180, -340, "Button_Back", null, click, w: 80, h: 80);
	}

	/// <summary>A line of the settings page: its name and its control, fading in and out together.</summary>
	static TransitionWidget Row(Transform parent, string name, float y, string key, out TranslatedLabel label)
	{
		UIWidget row = Make.Widget(parent, name, 0, y);
		Make.Fade(row.gameObject, 0, 1, 0.3f);
		label = Make.Label(row.transform, "Label", -90, 0, key);
		return Make.Transition(row.gameObject);
	}

	static ToggleButton Toggle(Transform row, BT type, System.Action<MenuButton> click)
	{
		// fade is false because the row that holds the toggle already fades in and out.
		ToggleButton toggle = Make.Button<ToggleButton>(row, type, 110, 0, "Toggle_Off", null, click, false, w: 100, h: 50);
		toggle.sprite = toggle.GetComponent<UISprite>();
		toggle.spriteOn = "Toggle_On";
		toggle.spriteOff = "Toggle_Off";
		return toggle;
	}

	static void Quit(Transform root, ScrollBackground bg)
	{
		// commit is false, unlike the popups' faders, so the end of this tint does not call
		// CommitTransition.
		TransitionWidget fader = Make.Fader(root, "QuitFader", 0.7f, false);
		GameObject page = Make.Node(root, "Quit");
		QuitUI quit = Make.Add<QuitUI>(page);
		Stage(quit, bg);
		quit.fader = fader;
		Transform t = page.transform;
		System.Action<MenuButton> click = quit.clickHandler;
		quit.title = Make.Label(t, "Title", 0, 150, "");
		// The title fades from 1 to 0 over 1 s with no TransitionWidget. Make.Fade leaves the
		// tween disabled, so the page has to start it, and its end runs onQuitFinish.
		EventDelegate.Add(Make.Fade(quit.title.gameObject, 1, 0, 1).onFinished, quit.onQuitFinish);
		// The three quit buttons are shown, so they start at the end of their fades.
		quit.buttonYes = Make.Button(t, BT.QUIT_YES, -100, 0, "Button_Medium", "res_yes", click, w: 160, shown: true);
		quit.buttonNo = Make.Button(t, BT.QUIT_NO, 100, 0, "Button_Medium", "res_no", click, w: 160, shown: true);
		quit.buttonMoreGames = Make.Button(t, BT.QUIT_MOREGAMES, 0, -120, "Button_Large", "res_moregames", click, w: 260, shown: true);
	}

	/// <summary>A popup panel fading in and out over a dark fader, its end joined to the popup's onFinish.</summary>
	static T Popup<T>(Transform root, string name, System.Func<T, EventDelegate.Callback> onFinish, out TransitionWidget fader) where T : MonoBehaviour
	{
		// The fader is built before the panel and commits its transition when its tint ends.
		fader = Make.Fader(root, name + "Fader", 0.7f, true);
		UISprite panel = Make.Sprite(root, name, 0, 0, "Popup_Panel", 420, 480);
		T popup = Make.Add<T>(panel.gameObject);
		Make.Fade(panel.gameObject, 0, 1, 0.3f);
		// onFinish is a function of the popup because the callback belongs to a component that
		// only exists after the Add above. For example, p => p.onFinish.
		Make.Transition(panel.gameObject, onFinish(popup));
		return popup;
	}

	static SocialPopup Social(Transform root)
	{
		TransitionWidget fader;
		SocialPopup social = Popup<SocialPopup>(root, "SocialPopup", p => p.onFinish, out fader);
		social.fader = fader;
		Transform t = social.transform;
		System.Action<MenuButton> click = social.clickHandler;
		Make.Label(t, "Title", 0, 190, "res_social_title");
		// The empty key gives the connect button a label for the code to fill.
		social.buttonConnect = Make.Button(t, BT.SOCIAL_CONNECT, 0, 90, "Button_Google", "", click, false, w: 300);
		social.buttonLeaderboard = Make.Button(t, BT.SOCIAL_LEADERBOARD, 0, 0, "Button_Large", "res_leaderboard", click, false, w: 300);
		social.buttonAchievement = Make.Button(t, BT.SOCIAL_ACHIEVEMENTS, 0, -90, "Button_Large", "res_achievements", click, false, w: 300);
		social.buttonClose = Make.Button(t, BT.SOCIAL_CLOSE, 175, 205, "Button_Close", null, click, false, w: 60, h: 60);
		return social;
	}

	public static void Ask4Rate(Transform root)
	{
		TransitionWidget fader;
		Ask4RatePopup ask = Popup<Ask4RatePopup>(root, "Ask4RatePopup", p => p.onFinish, out fader);
		ask.fader = fader;
		Transform t = ask.transform;
		System.Action<MenuButton> click = ask.clickHandler;
		ask.contentLabel = Make.Text(t, "Content", 0, 120, "");
		ask.buttonYes = Make.Button(t, BT.ASK4RATE_YES, 0, 0, "Button_Large", "res_rate_yes", click, false, w: 300);
		ask.buttonNo = Make.Button(t, BT.ASK4RATE_NO, 0, -90, "Button_Large", "res_rate_no", click, false, w: 300);
		ask.buttonNoAsk = Make.Button(t, BT.ASK4RATE_NOASK, 0, -180, "Button_Large", "res_rate_never", click, false, w: 300);
	}

	static RemoveAdsPopup RemoveAds(Transform root)
	{
		TransitionWidget fader;
		RemoveAdsPopup popup = Popup<RemoveAdsPopup>(root, "RemoveAdsPopup", p => p.onFinish, out fader);
		popup.fader = fader;
		Make.Label(popup.transform, "Content", 0, 80, "res_restore_popup");
		// fade is false, so the OK button has no transition of its own and shows and hides with
		// the panel.
		popup.buttonOk = Make.Button(popup.transform, BT.OK, 0, -120, "Button_Medium", "res_ok", popup.clickHandler, false);
		return popup;
	}

	/// <summary>The overlay over the menus while the next scene loads: "Texture" then "Label" fade in.</summary>
	public static void LoadingMenu(Transform root)
	{
		GameObject go = Make.Node(root, "LoadingMenu");
		LoadingMenuUI loading = Make.Add<LoadingMenuUI>(go);
		UITexture black = Make.Texture(go.transform, "Texture", 0, 0, "Textures/Black");
		// Both the texture and the label start at alpha 0, so nothing shows until their fades are
		// started.
		black.alpha = 0;
		Make.Fade(black.gameObject, 0, 1, 0.3f);
		// bgTrans is read inside the lambda when the fade ends, after the assignment, so onFinish
		// receives this widget.
		loading.bgTrans = Make.Transition(black.gameObject, () => loading.onFinish(loading.bgTrans));
		TranslatedLabel label = Make.Label(go.transform, "Label", 0, 0, "res_loading");
		label.GetComponent<UILabel>().alpha = 0;
		Make.Fade(label.gameObject, 0, 1, 0.3f);
		loading.labelTrans = Make.Transition(label.gameObject, () => loading.onFinish(loading.labelTrans));
	}
}
