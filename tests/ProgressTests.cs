using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Saved progress: zones unlocked by GameManager, stars and scores in PrefManager, and the cloud record.
public class ProgressTests : GameTest
{
	// Finishes a zone as Director does at the end of a level.
	static void Finish(int planet, int zone, int hardness)
	{
		GameManager.selectedPlanet = planet;
		GameManager.selectedZone = zone;
		GameManager.selectedHardness = hardness;
		new GameObject("GameManager").AddComponent<GameManager>().unlockNextZone();
	}

	public override void Dispose()
	{
		GameManager.selectedPlanet = GameManager.selectedZone = GameManager.selectedHardness = -1;
		base.Dispose();
	}

	[Fact]
	public void AFinishedZoneUnlocksTheNextOneAtItsHardness()
	{
		for (int h = 0; h < GameManager.HARDNESS.Length; h++)
			Assert.Equal(0, PrefManager.getZoneStars(1, 0, h));
		Assert.Equal(-1, PrefManager.getZoneStars(1, 1, 0));
		Assert.Equal(-1, PrefManager.getZoneStars(2, 0, 0));

		Finish(1, 3, 1);
		Assert.Equal(0, PrefManager.getZoneStars(1, 4, 1));
		Assert.Equal(-1, PrefManager.getZoneStars(1, 4, 0));
		Assert.Equal(-1, PrefManager.getZoneStars(1, 4, 2));

		// Finishing it again keeps the stars won since.
		PrefManager.updateZoneStars(2, 1, 4, 1);
		Finish(1, 3, 1);
		Assert.Equal(2, PrefManager.getZoneStars(1, 4, 1));
	}

	[Fact]
	public void ZoneNineOpensTheNextPlanetAtTheNextHardnessToo()
	{
		Finish(1, 9, 1);
		Assert.Equal(0, PrefManager.getZoneStars(2, 0, 1));
		Assert.Equal(0, PrefManager.getZoneStars(2, 0, 2));
		// The walk down from the next hardness opens the easier ones as well, not the one above.
		Assert.Equal(0, PrefManager.getZoneStars(2, 0, 0));
		Assert.Equal(-1, PrefManager.getZoneStars(2, 0, 3));
		Assert.Equal(-1, PrefManager.getZoneStars(2, 1, 1));

		// After the last planet there is nothing to open.
		Finish(3, 9, 3);
		Assert.False(PrefManager.isPlanetUnlocked(4));
	}

	[Fact]
	public void StarsAndScoresKeepTheirMaximumAndAddUp()
	{
		Assert.Equal(0, PrefManager.getZoneScore(1, 0, 0));
		PrefManager.updateZoneStars(2, 1, 0, 0);
		PrefManager.updateZoneStars(1, 1, 0, 0);
		Assert.Equal(2, PrefManager.getZoneStars(1, 0, 0));
		PrefManager.updateZoneStars(5, 1, 0, 0);
		Assert.Equal(GameManager.ZONE_STARS, PrefManager.getZoneStars(1, 0, 0));
		PrefManager.updateZoneScore(500, 1, 0, 0);
		PrefManager.updateZoneScore(300, 1, 0, 0);
		Assert.Equal(500, PrefManager.getZoneScore(1, 0, 0));

		// Totals count the unlocked zones only; locked ones (-1) take nothing off.
		PrefManager.setZoneStars(0, 1, 4, 0);
		PrefManager.updateZoneStars(2, 1, 4, 0);
		PrefManager.updateZoneStars(3, 1, 0, 2);
		Assert.Equal(5, PrefManager.getTotalPlanetStar(1, 0));
		Assert.Equal(0, PrefManager.getTotalPlanetStar(1, 1));
		Assert.Equal(4, PrefManager.getHigherZone(1, 0));
		Assert.Equal(0, PrefManager.getHigherZone(1, 1));
		Assert.Equal(-1, PrefManager.getHigherZone(2, 0));
		// getPercentCompletion takes the 0-based planet index: 8 of planet 1's 120 stars.
		Assert.Equal(8 * 100f / 120, PrefManager.getPercentCompletion(0), 3);
		Assert.Equal(0f, PrefManager.getPercentCompletion(1));
	}

	// Cloud bound to PrefManager's zones and counters, as the start binds them.
	static Cloud NewCloud()
	{
		Cloud c = new GameObject("Cloud").AddComponent<Cloud>();
		c.version = new Cloud.DataVersion { version_app = 1 };
		foreach (FieldInfo f in typeof(Cloud).GetFields())
			if (typeof(IList).IsAssignableFrom(f.FieldType))
				f.SetValue(c, Activator.CreateInstance(f.FieldType));
		foreach (string field in new[] { "ennemiDestroyed", "bossDestroyed" })
			c.preferencesInt.Add(new Cloud.PlayerPreferenceIntData { pref = Pref<ScriptFieldPlayerPreference>(field) });
		int zones = GameManager.MAX_WORLD * GameManager.MAX_ZONE;
		foreach (string field in new[] { "zoneStars", "zoneScores" })
			c.preferenceArray2DInt.Add(new Cloud.PlayerPreferenceArray2DInt {
				pref = Pref<ScriptFieldPlayerPreferenceArray2DInt>(field), sizeX = GameManager.HARDNESS.Length, sizeY = zones });
		Engine.Frame();
		return c;
	}

	static T Pref<T>(string field) where T : ScriptFieldRoot, new()
	{
		return new T { isSingleton = true, singletonTy = "PrefManager", singletonInstance = "Instance", singletonField = field };
	}

	[Fact]
	public void TheCloudRecordRestoresProgressAndKeepsTheLargerValues()
	{
		PrefManager.updateZoneStars(3, 1, 0, 1);
		PrefManager.setZoneStars(0, 1, 1, 1);
		PrefManager.updateZoneStars(2, 1, 1, 1);
		PrefManager.updateZoneScore(900, 1, 0, 1);
		PrefManager.updateZoneScore(100, 1, 1, 1);
		PrefManager.addEnnemiDestroyed();
		PrefManager.addBossDestroyed();
		byte[] record = (byte[])typeof(Cloud).GetProperty("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NewCloud());

		// Another device: its own prefs, with some progress of its own.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dataPath, "other"));
		Restart();
		Assert.Equal(-1, PrefManager.getZoneStars(1, 1, 1));
		PrefManager.setZoneStars(3, 1, 1, 1);
		PrefManager.updateZoneScore(500, 1, 0, 1);
		PrefManager.updateZoneScore(700, 1, 1, 1);
		PrefManager.Instance.ennemiDestroyed.val = 5;

		NewCloud().DataCloud(record);
		Assert.Equal(3, PrefManager.getZoneStars(1, 0, 1));
		Assert.Equal(3, PrefManager.getZoneStars(1, 1, 1));
		Assert.Equal(-1, PrefManager.getZoneStars(1, 2, 1));
		Assert.Equal(900, PrefManager.getZoneScore(1, 0, 1));
		Assert.Equal(700, PrefManager.getZoneScore(1, 1, 1));
		Assert.Equal(5, PrefManager.Instance.ennemiDestroyed.val);
		Assert.Equal(1, PrefManager.Instance.bossDestroyed.val);
	}

	[Fact]
	public void AWonZoneIsKeptInTheCloudAndComesBackWhenTheLocalSaveIsLost()
	{
		// A returning player: zone 1-1 won, zone 1-2 open. The first launch signs in.
		PrefManager.updateZoneScore(100, 1, 0, 0);
		Play();
		Run("press 240 150", "wait 25");
		int stars = PrefManager.getZoneStars(1, 1, 0), score = PrefManager.getZoneScore(1, 1, 0);
		Assert.True(stars > 0);
		Assert.Contains("score submitted to leaderboard_score: " + score, log.ToString());
		Assert.True(File.Exists(Path.Combine(dataPath, "CloudState0.bin")));

		// The local save is lost; the next launch signs in and loads the cloud.
		Restart();
		File.Delete(Path.Combine(dataPath, "PlayerPrefs.txt"));
		Restart();
		Scenes.Boot(2);
		string level = Run("wait 2.5", "click HOME_START", "wait 2", "click WORLD_SELECT", "wait 3", "click Zone 2", "wait 1", "screen");
		Assert.Contains("label \"- Best score " + score.ToString("D10") + " -\"", level);
		Assert.Equal(stars, Count(level, "sprite Star_Full"));
	}
}
