/*
 * Makes each manager that outlives a scene, but only when its static instance is still empty: the
 * plugin settings, the translation manager, the sound manager and the cloud save. IOSLocalNotif is
 * the exception and is added on every call. The order inside Ensure matters, because the
 * translations must exist before the notifier wakes. Plugin and CloudOf fill their components from
 * the tables in this class and from small helpers that derive identifiers from one name.
 */
using System.Collections.Generic;
using PluginProps;
using UnityEngine;

/// <summary>
/// The managers the game keeps across scenes, made by the first scene that needs them (each scene
/// builder calls Ensure, so a scene loaded first has them too), as the first scene of the game
/// would hold them. Those whose code keeps itself (DontDestroyOnLoad) live on; the others are made
/// again for each scene.
/// </summary>
public static class Kept
{
	/// <summary>
	/// The same identifier goes into the plugin's in-app list here and into the InAppManager's
	/// removeAds reference in MenusScene, so both point at one product.
	/// </summary>
	public const string RemoveAdsId = "com.renrivan.game.squadron.removeads";

	/// <summary>
	/// Each name becomes one achievement in Plugin. The iOS id is the package prefix plus the name,
	/// and the Android id is "achievement_" plus the lowercased name, so "3Stars" gives
	/// "achievement_3stars".
	/// </summary>
	static readonly string[] Achievements = {
		"MoreGames", "Social", "Share", "Newsletter", "Clean", "Eatthis", "Kaboom", "Thisismadness", "Blade",
		"Immortaleasy", "Immortalmedium", "Immortalhard", "Immortalextreme", "Ilikethisone", "3Stars",
		"Easyone", "Easytwo", "Easythree", "Mediumone", "Mediumtwo", "Mediumthree",
		"Hardone", "Hardtwo", "Hardthree", "Extremeone", "Extremetwo", "Extremethree",
		"Starscollectoreasy", "Starscollectormedium", "Starscollectorhard", "Starscollectorextreme",
		"Starsystemeasy", "Starsystemmedium", "Starsystemhard", "Starsystemextreme",
		"Multiply10", "Multiply20", "Multiply50", "Maxpower1", "Maxpower2", "Maxpower3", "Maxpower4",
	};

	/// <summary>Every clip the code plays by name, with a length in seconds.</summary>
	public static readonly Dictionary<string, float> Sounds = new Dictionary<string, float> {
		{ "music_menu", 60 }, { "music_endjob", 30 }, { "music_gameover", 30 }, { "jingle_goodjob", 3 },
		{ "sfx_menu_back", 0.3f }, { "sfx_menu_click", 0.3f }, { "sfx_menu_level", 0.3f }, { "sfx_menu_planet", 0.5f },
		{ "sfx_menu_scroll", 0.3f }, { "sfx_menu_wrong", 0.3f }, { "sfx_ingame_alarm_boss", 2 }, { "sfx_ingame_bomb", 1.5f },
		{ "sfx_ingame_booster", 0.5f }, { "sfx_ingame_boss_megaexplosion", 3 }, { "sfx_ingame_bouclierhit", 0.3f },
		{ "sfx_ingame_changeship", 0.3f }, { "sfx_ingame_circle1", 0.5f }, { "sfx_ingame_ennemietouched1", 0.2f },
		{ "sfx_ingame_explosion_boss", 2 }, { "sfx_ingame_explosion_large", 1 }, { "sfx_ingame_explosion_small", 0.5f },
		{ "sfx_ingame_explosion_medium", 0.7f }, { "sfx_ingame_laser1_loop", 1 }, { "sfx_ingame_looslife", 1 },
	};

	/// <summary>
	/// Each guarded manager is left alone when its static is already set, so a second scene builder
	/// calling this does not make a duplicate.
	/// </summary>
	public static void Ensure()
	{
		if (PluginScript.Instance == null)
			Plugin();
		if (TextManager.translate == null)
		{
			// A fresh node holds the manager, and its file list has a single English entry marked
			// as both default and base.
			TextManager t = Make.Add<TextManager>(Make.Node(null, "TextManager"));
			t.files = new List<TextManager.ConfigTranslationFile> {
				new TextManager.ConfigTranslationFile { path = "Translations/en.txt", language = SystemLanguage.English,
					extentionAndroid = "", extentionIOS = "", default_ = true, isBase = true } };
		}
		// The reminders, scheduled again at each scene's start; its Awake reads the translations.
		Make.Add<IOSLocalNotif>(Make.Node(null, "IOSLocalNotif"));
		// Make.Clip creates each clip with seconds × 44100 samples on one channel. For example,
		// "music_menu" at 60 s gives 2,646,000 samples.
		if (SoundManager.Instance == null)
		{
			SoundManager s = Make.Add<SoundManager>(Make.Node(null, "SoundManager"));
			foreach (KeyValuePair<string, float> clip in Sounds)
				s.Sounds.Add(Make.Clip(clip.Key, clip.Value));
		}
		// Cloud comes last; its preferences bind by name to PrefManager fields, not to any object
		// made here.
		if (Cloud.I == null)
			CloudOf();
	}

	/// <summary>
	/// Sets every option on a new PluginScript: identifiers, in-app products, ad slots,
	/// achievements and the leaderboard.
	/// </summary>
	static void Plugin()
	{
		PluginScript p = Make.Add<PluginScript>(Make.Node(null, "Plugin"));
		p.eventHandler = "CollectionEventManager";
		p.eventHandlerWP8 = "";
		// The chained assignment sets all seven feature flags to true.
		p.zalriviaEnabled = p.inAppAndroid = p.tracker = p.gameCenter = p.pub = p.interstitiel = p.cloud = true;
		p.packageName = "com.renrivan.game.Squadron";
		p.versionCode = "1";
		p.idApp = "com.renrivan.game.Squadron";
		p.googlshare = "https://play.google.com/store/apps/details?id=com.renrivan.game.Squadron";
		p.minipage = "http://goo.gl/fjjdCY";
		p.interstitielAndroid = "interstitial-android";
		// The price is left empty, and the title and description are translation keys, not text.
		p.listInApp.Add(new InApp { identifier = RemoveAdsId, price = "",
			title = new TranslatedString { key = "res_removeads_title" },
			description = new TranslatedString { key = "res_removeads_desc" } });
		// Slot 0: the bottom banner of the world, level and settings pages; slot 1: the quit page's.
		p.listAds.Add(Banner("banner-bottom", AdUserType.BANNER, AdUserPos.BOTTOM));
		p.listAds.Add(Banner("banner-quit", AdUserType.SQUARE, AdUserPos.CENTER));
		foreach (string a in Achievements)
			p.listAchievements.Add(new Achievement { idIOS = "com.renrivan.game.Squadron." + a, idAndroid = "achievement_" + a.ToLower(),
				name = a, description = "", maximum = 1 });
		// The single leaderboard has ascending set to false, so higher scores rank first.
		p.listLeaderboards.Add(new Leaderboard { idIOS = "com.renrivan.game.Squadron.Score", idAndroid = "leaderboard_score",
			name = "Score", description = "", ascending = false });
	}

	/// <summary>
	/// Derives all Android ids from one name. For example, "banner-bottom" gives
	/// "banner-bottom-tablet" and "banner-bottom-small-tablet". The keyword list is empty.
	/// </summary>
	static AdConfig Banner(string id, AdUserType type, AdUserPos pos)
	{
		return new AdConfig { name = id, identifierAndroid = id, identifierOnTabletAndroid = id + "-tablet",
			identifierOnSmallTabletAndroid = id + "-small-tablet", keywords = new string[0], type = type, position = pos };
	}

	/// <summary>Cloud saves PrefManager's stars, scores and counters, bound by name.</summary>
	static void CloudOf()
	{
		// Every preference list is set to an empty list except the int and 2D int ones.
		Cloud c = Make.Add<Cloud>(Make.Node(null, "Cloud"));
		c.version = new Cloud.DataVersion { version_app = 1 };
		c.preferencesBool = new List<Cloud.PlayerPreferenceBoolData>();
		c.preferencesTransactions = new List<Cloud.PlayerPreferenceTransactionData>();
		c.preferencesDateTime = new List<Cloud.PlayerPreferenceDateTimeData>();
		c.preferenceArrayInt = new List<Cloud.PlayerPreferenceArrayInt>();
		c.preferenceArrayBool = new List<Cloud.PlayerPreferenceArrayBool>();
		c.preferenceArray2DBool = new List<Cloud.PlayerPreferenceArray2DBool>();
		c.dataBehaviour = new List<Cloud.DataBehaviour>();
		c.dataProviders = new List<Cloud.DataProvider>();
		c.preferencesInt = new List<Cloud.PlayerPreferenceIntData> {
			new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>("ennemiDestroyed") },
			new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>("bossDestroyed") } };
		// sizeY holds one entry per zone across all worlds, while sizeX is fixed at 4 for both
		// arrays.
		int zones = GameManager.MAX_WORLD * GameManager.MAX_ZONE;
		c.preferenceArray2DInt = new List<Cloud.PlayerPreferenceArray2DInt> {
			new Cloud.PlayerPreferenceArray2DInt { pref = Pref<ScriptFieldPlayerPreferenceArray2DInt>("zoneStars"), sizeX = 4, sizeY = zones },
			new Cloud.PlayerPreferenceArray2DInt { pref = Pref<ScriptFieldPlayerPreferenceArray2DInt>("zoneScores"), sizeX = 4, sizeY = zones } };
	}

	/// <summary>
	/// Binds a cloud value to PrefManager.Instance and the named field as plain strings. If a field
	/// is renamed in PrefManager, it would no longer match the string given here.
	/// </summary>
	static T Pref<T>(string field) where T : ScriptFieldRoot, new()
	{
		return new T { isSingleton = true, singletonTy = "PrefManager", singletonInstance = "Instance", singletonField = field };
	}
}
