using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// What the app does around play: reminders, the A/B group, promoted games, video ads, going to the background, the debug panel.
public class AppTests : GameTest
{
	[Fact]
	public void ALaunchSchedulesTheSevenRemindersWithTheirTexts()
	{
		Scenes.Boot(0);
		Assert.Equal(7, Count(log.ToString(), "[AndroidPlugin] alert at "));
		Assert.Contains(": The game - Pilot, The game needs you! (Notif/14j)", log.ToString());
		Assert.Contains(": The game - Your squadron is waiting for you in The game! (Notif/21j)", log.ToString());
	}

	[Fact]
	public void TheABGroupIsDrawnOnceAndTrackedAgainOnTheNextLaunch()
	{
		Scenes.Boot(0);
		string track = "[AndroidPlugin] track ABTesting/group" + PlayerPrefs.GetInt("abtesting_group") + "/version1";
		Assert.Contains(track, log.ToString());
		Restart();
		int mark = Mark();
		Scenes.Boot(0);
		Assert.Contains(track, LogFrom(mark));
	}

	[Fact]
	public void TheIntroShowsAPromotedGameWithItsCachedIconAndLetsTheIconFileGo()
	{
		// The promoted games and an icon, kept by a launch a moment ago.
		string icon = Path.Combine(dataPath, "imgcache", "httpscdnexampleiconpng");
		Directory.CreateDirectory(Path.GetDirectoryName(icon));
		File.WriteAllText(Path.Combine(dataPath, "mmusiaprehomejsoncache"), "{\"OK\":1,\"items\":[{\"appid\":\"1\",\"name\":\"Other game\","
			+ "\"pname\":\"com.example.other\",\"url\":\"https://store.example/other\",\"iconurl\":\"https://cdn.example/icon.png\"}]}");
		File.WriteAllBytes(icon, new Texture2D(4, 4, TextureFormat.ARGB32, false).EncodeToPNG());
		Scenes.Boot(0);
		Assert.Contains("label \"Other game\"", Run("wait 1", "screen"));
		// No stream is left open on the icon: it opens for this test alone.
		using (new FileStream(icon, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
	}

	[Fact]
	public void AVideoClosedBeforeItsRewardCountsAsSkipped()
	{
		Scenes.Boot(0);
		AndroidPlugin.EventHandler plugin = new CollectionEventManager();
		ShowResult result = ShowResult.Failed;
		CollectionEventManager.onvideoend += r => result = r;
		plugin.Adskit_onVideoClosed(0);
		Assert.Equal(ShowResult.Skipped, result);

		// Rewarded, then closed: finished, told once.
		int told = 0;
		CollectionEventManager.onvideoend += r => { result = r; told++; };
		plugin.Adskit_onVideoReward(0);
		plugin.Adskit_onVideoClosed(0);
		Assert.Equal(ShowResult.Finished, result);
		Assert.Equal(1, told);
	}

	[Fact]
	public void GoingToTheBackgroundPausesAndReschedulesTheRemindersAndResumeGoesOn()
	{
		// Zone 1-2, the ships flying.
		Play();
		Run("press 240 150", "wait 3");
		int mark = Mark();
		Assert.Contains("label \"Resume\"", Run("background", "wait 1", "screen"));
		Assert.Equal(7, Count(LogFrom(mark), "[AndroidPlugin] alert at "));
		Assert.Equal(0f, Time.timeScale);

		Assert.DoesNotContain("label \"Resume\"", Run("foreground", "click Button_Resume", "wait 2", "screen"));
		Assert.True(Time.timeScale > 0);
	}

	[Fact]
	public void TheDebugPanelShowsLiveValuesAndItsButtonsDoWhatTheySay()
	{
		// Zone 1-2, the ships flying.
		Play();
		Run("press 240 150", "wait 3");
		string panel = Run("screen");
		Assert.Contains("gui box \"FPS: 60.00\\nTimescale: 1.00\"", panel);
		Assert.Matches("gui box \"Bar / beat\\\\n[1-9]\\d* / \\d\"", panel);
		Assert.Contains("gui button \"Invincibility: off\"", panel);

		// Held in the line the rammers cross, the shielded squadron loses no ship.
		string shielded = Run("gui Invincibility", "move 240 50", "wait 10", "screen");
		Assert.Contains("gui button \"Invincibility: on\"", shielded);
		Assert.Contains("sprite Shield", shielded);
		Assert.DoesNotContain("Ship_Destroyed", shielded);

		Assert.DoesNotContain("Laser_Beam", Run("gui Weapons", "wait 0.5", "screen"));
		Run("gui Speed", "wait 2");
		Assert.Equal(2f, Time.timeScale, 3);
		Run("gui Play Music");
		Assert.False(MusicSource.Instance.Source.isPlaying);
		// Without formation, a release no longer slows time.
		Run("gui Formation", "release", "wait 1");
		Assert.Equal(2f, Time.timeScale, 3);

		int mark = Mark();
		Assert.Contains("gui button \"Invincibility: off\"", Run("gui Reset Game", "wait 1", "screen"));
		Assert.Contains("scene Game", LogFrom(mark));
	}
}
