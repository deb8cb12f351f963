using UnityEngine;

/// <summary>
/// Saved progress and settings. Every value is a PlayerPreference* field of the one instance, so
/// Cloud and AchievmentPlayerPref can bind them by name (singleton "PrefManager", instance
/// "Instance", field e.g. "zoneStars").
/// Zones are stored in 2D arrays indexed [hardness, (planet - 1) * MAX_ZONE + zone]: planets 1..3,
/// zones 0..9, hardness 0..3. A zone's stars are -1 while it is locked, 0..3 once unlocked.
/// </summary>
public class PrefManager
{
	private static PrefManager _instance = null;
	public static PrefManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PrefManager();
			}
			return _instance;
		}
	}

	#region preferences
	public PlayerPreferenceBool soundPref = new PlayerPreferenceBool() { key = "soundEnabled", defaultValue = true };
	public PlayerPreferenceBool musicPref = new PlayerPreferenceBool() { key = "musicEnabled", defaultValue = true };
	public PlayerPreferenceBool vibrationPref = new PlayerPreferenceBool() { key = "vibrationEnabled", defaultValue = true };
	public PlayerPreferenceBool fixedControlPref = new PlayerPreferenceBool() { key = "fixedControl", defaultValue = false };
	public PlayerPreferenceBool firstSignInPref = new PlayerPreferenceBool() { key = "isFirstSignIn", defaultValue = true };
	public PlayerPreferenceBool firstGamePref = new PlayerPreferenceBool() { key = "isFirstGame", defaultValue = true };
	public PlayerPreferenceBool firstLevelFinishedPref = new PlayerPreferenceBool() { key = "firstLevelFinished", defaultValue = false };

	public PlayerPreferenceArray2DInt zoneStars = new PlayerPreferenceArray2DInt() { key = "zoneStars", crypt = true, defaultValue = -1 };
	public PlayerPreferenceArray2DInt zoneScores = new PlayerPreferenceArray2DInt() { key = "zoneScores", crypt = true, defaultValue = 0 };

	public PlayerPreference ennemiDestroyed = new PlayerPreference() { key = "ennemiDestroyed", crypt = true, defaultValue = 0 };
	public PlayerPreference bossDestroyed = new PlayerPreference() { key = "bossDestroyed", crypt = true, defaultValue = 0 };

	public PlayerPreferenceBool ask4RateDisabled = new PlayerPreferenceBool() { key = "ask4RateDisabled", defaultValue = false };
	public PlayerPreference ask4RateShown = new PlayerPreference() { key = "ask4RateShown", defaultValue = 0 };
	public PlayerPreference launchCount = new PlayerPreference() { key = "ask4RateLaunchCount", defaultValue = 0 };
	public PlayerPreference goodJobCount = new PlayerPreference() { key = "ask4RateGoodJobCount", defaultValue = 0 };
	#endregion

	#region settings
	public static bool soundEnabled
	{
		get { return Instance.soundPref.val; }
		set { Instance.soundPref.val = value; }
	}

	public static bool musicEnabled
	{
		get { return Instance.musicPref.val; }
		set { Instance.musicPref.val = value; }
	}

	public static bool vibrationEnabled
	{
		get { return Instance.vibrationPref.val; }
		set { Instance.vibrationPref.val = value; }
	}

	public static bool fixedControl
	{
		get { return Instance.fixedControlPref.val; }
		set { Instance.fixedControlPref.val = value; }
	}

	public static bool isFirstSignIn
	{
		get { return Instance.firstSignInPref.val; }
		set { Instance.firstSignInPref.val = value; }
	}

	public static bool isFirstGame
	{
		get { return Instance.firstGamePref.val; }
		set { Instance.firstGamePref.val = value; }
	}

	public static bool firstLevelFinished
	{
		get { return Instance.firstLevelFinishedPref.val; }
		set { Instance.firstLevelFinishedPref.val = value; }
	}
	#endregion

	#region zones
	private static bool isZone(int planet, int zone, int hardness)
	{
		return planet >= 1 && planet <= GameManager.MAX_WORLD && zone >= 0 && zone < GameManager.MAX_ZONE
			&& hardness >= 0 && hardness < GameManager.HARDNESS.Length;
	}

	private static int zoneIndex(int planet, int zone)
	{
		return (planet - 1) * GameManager.MAX_ZONE + zone;
	}

	// -1 while locked (or for a zone that does not exist), else the best stars 0..3.
	public static int getZoneStars(int planet, int zone, int hardness)
	{
		if (!isZone(planet, zone, hardness))
			return -1;
		int stars = Instance.zoneStars[hardness, zoneIndex(planet, zone)];
		// Zone 0 of planet 1 is open from the start, at every hardness.
		if (planet == 1 && zone == 0 && stars < 0)
			return 0;
		return stars;
	}

	// A plain write: 0 unlocks the zone. Zones that do not exist (e.g. the one after planet 3
	// zone 9) are not stored.
	public static void setZoneStars(int stars, int planet, int zone, int hardness)
	{
		if (!isZone(planet, zone, hardness))
			return;
		Instance.zoneStars[hardness, zoneIndex(planet, zone)] = stars;
	}

	public static void updateZoneStars(int stars, int planet, int zone, int hardness)
	{
		stars = Mathf.Clamp(stars, 0, GameManager.ZONE_STARS);
		if (stars > getZoneStars(planet, zone, hardness))
			setZoneStars(stars, planet, zone, hardness);
	}

	public static int getZoneScore(int planet, int zone, int hardness)
	{
		if (!isZone(planet, zone, hardness))
			return 0;
		return Instance.zoneScores[hardness, zoneIndex(planet, zone)];
	}

	public static void updateZoneScore(int score, int planet, int zone, int hardness)
	{
		if (!isZone(planet, zone, hardness))
			return;
		if (score > getZoneScore(planet, zone, hardness))
			Instance.zoneScores[hardness, zoneIndex(planet, zone)] = score;
	}

	public static bool isZoneAvailable(int planet, int zone, int hardness)
	{
		return getZoneStars(planet, zone, hardness) >= 0;
	}

	// Sum of the stars of the unlocked zones of a planet at one hardness.
	public static int getTotalPlanetStar(int planet, int hardness)
	{
		int total = 0;
		for (int zone = 0; zone < GameManager.MAX_ZONE; zone++)
		{
			total += Mathf.Max(0, getZoneStars(planet, zone, hardness));
		}
		return total;
	}

	// The highest unlocked zone, -1 for none.
	public static int getHigherZone(int planet, int hardness)
	{
		for (int zone = GameManager.MAX_ZONE - 1; zone >= 0; zone--)
		{
			if (getZoneStars(planet, zone, hardness) >= 0)
				return zone;
		}
		return -1;
	}

	// A planet is open once one of its zones is open at any hardness.
	public static bool isPlanetUnlocked(int planet)
	{
		for (int hardness = 0; hardness < GameManager.HARDNESS.Length; hardness++)
		{
			if (getHigherZone(planet, hardness) >= 0)
				return true;
		}
		return false;
	}

	// Writes the zones open from the start, so the saved data (and the cloud record made from it)
	// holds them too.
	public static void refreshPlanetsData()
	{
		for (int hardness = 0; hardness < GameManager.HARDNESS.Length; hardness++)
		{
			if (Instance.zoneStars[hardness, zoneIndex(1, 0)] < 0)
				setZoneStars(0, 1, 0, hardness);
		}
	}

	// planetIndex is 0-based. The stars won at every hardness, as a percentage of all the stars of
	// the planet.
	public static float getPercentCompletion(int planetIndex)
	{
		int stars = 0;
		for (int hardness = 0; hardness < GameManager.HARDNESS.Length; hardness++)
		{
			stars += getTotalPlanetStar(planetIndex + 1, hardness);
		}
		return stars * 100f / (GameManager.MAX_ZONE * GameManager.HARDNESS.Length * GameManager.ZONE_STARS);
	}
	#endregion

	#region ask4rate
	// The popup hides its "don't ask again" button the first time it is shown.
	public static bool isFirstAsk4Rate()
	{
		return Instance.ask4RateShown.val <= 1;
	}

	public static void disableAsk4Rate()
	{
		Instance.ask4RateDisabled.val = true;
	}

	// Counts the launches; every GAME_LAUNCH_COUNT-th one asks, until disabled.
	public static bool showAsk4RateAtLaunch()
	{
		if (Instance.ask4RateDisabled.val)
			return false;
		Instance.launchCount.val++;
		if (Instance.launchCount.val < Ask4RatePopup.GAME_LAUNCH_COUNT)
			return false;
		Instance.launchCount.val = 0;
		Instance.ask4RateShown.val++;
		return true;
	}

	// Counts the good job screens; every GOODJOB_SHOW_CONT-th one asks, until disabled.
	public static bool showAsk4RateAtGoodJob()
	{
		if (Instance.ask4RateDisabled.val)
			return false;
		Instance.goodJobCount.val++;
		if (Instance.goodJobCount.val < Ask4RatePopup.GOODJOB_SHOW_CONT)
			return false;
		Instance.goodJobCount.val = 0;
		Instance.ask4RateShown.val++;
		return true;
	}
	#endregion

	#region counters
	public static void addEnnemiDestroyed()
	{
		Instance.ennemiDestroyed.val++;
	}

	public static void addBossDestroyed()
	{
		Instance.bossDestroyed.val++;
	}
	#endregion
}
