using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// What the app does around play: reminders, the A/B group, going to the background, the debug panel.
public class AppTests : GameTest
{
	// Zone 1-2 from the level page, as PlayTests plays it, the ships flying.
	void Play()
	{
		PrefManager.isFirstGame = false;
		PrefManager.firstLevelFinished = true;
		PrefManager.setZoneStars(0, 1, 1, 0);
		Scenes.Boot(2);
		Run("wait 2.5", "click HOME_START", "wait 2", "click WORLD_SELECT", "wait 3", "click ZONE_GO", "wait 4", "press 240 150", "wait 3");
	}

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
	public void GoingToTheBackgroundPausesAndReschedulesTheRemindersAndResumeGoesOn()
	{
		Play();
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
		Play();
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
