/*
 * Drives the menus of the Menus scene with the same typed commands as the program's start, through
 * Run, and checks the printed screen and the captured log. Each test sets any preferences it needs
 * before Home boots the scene, because the boot reads them. A second Home inside one test stands
 * for a relaunch that keeps what the first one saved. Mark and LogFrom limit a log check to what
 * was printed after a given step, so earlier lines from the same run cannot satisfy it.
 */
using System;
using UnityEngine;
using Xunit;

// The start (host/) and every menu job, driven by the same typed commands as `dotnet run --project host`.
public class MenuTests : GameTest
{
	// A new start of the program straight into the Menus scene, its home page shown.
	static void Home()
	{
		Scenes.Boot(2);
		// The wait lets the home page finish appearing before the next command, so clicks that
		// follow find their buttons.
		Run("wait 2.5");
	}

	[Fact]
	public void IntroPlayNowOpensTheHomePage()
	{
		// Booting scene 0 rather than 2 starts at the intro, so the PLAY NOW page comes before the
		// home page.
		Scenes.Boot(0);
		Assert.Contains("label \"PLAY NOW\"", Run("wait 1", "screen"));
		string home = Run("click PlayNow", "wait 3", "screen");
		// The scene change shows only in the log, not on the printed screen, so it is checked in
		// the whole log.
		Assert.Contains("scene Menus", log.ToString());
		Assert.DoesNotContain("PLAY NOW", home);
		foreach (string part in new[] { "sprite Title", "label \"START\"", "label \"MORE GAMES\"", "sprite Button_Settings", "sprite Icon_Gamecenter_off" })
			Assert.Contains(part, home);
	}

	[Fact]
	public void StartGoesToTheGameOnTheFirstGameThenToTheWorldPage()
	{
		Home();
		Run("click HOME_START", "wait 2");
		// The pattern spans line breaks, so it needs Loading to come before Game anywhere later in
		// the log: on a first game START skips the world page.
		Assert.Matches("scene Loading(.|\n)*scene Game", log.ToString());
		Assert.False(PrefManager.isFirstGame);

		// The relaunch keeps isFirstGame false, so START now shows the first planet's page, and
		// the mark proves no Loading scene followed this click.
		Home();
		int mark = Mark();
		Assert.Contains("label \"Aurora\"", Run("click HOME_START", "wait 2", "screen"));
		Assert.DoesNotContain("scene Loading", LogFrom(mark));
	}

	[Fact]
	public void WorldPageBrowsesPlanetsAndLocksTheClosedOnes()
	{
		PrefManager.isFirstGame = false;
		PrefManager.setZoneStars(3, 1, 0, 0);
		PrefManager.setZoneStars(3, 1, 1, 2);
		Home();
		string world = Run("click HOME_START", "wait 2", "screen");
		Assert.Contains("label \"- 5.0% completed -\"", world);
		Assert.DoesNotContain("LOCKED", world);

		string locked = Run("click WORLD_RIGHT", "wait 1", "screen");
		Assert.Contains("label \"Pyros\"", locked);
		Assert.Contains("label \"LOCKED\"", locked);
		// The command prints its own refusal in place of acting, so the locked planet's select
		// button takes no touch.
		Assert.Equal("cannot touch WORLD_SELECT\n", Run("click WORLD_SELECT"));
		Run("click WORLD_PLANET", "wait 1");
		// Clicking the locked planet itself does not open the level page either.
		Assert.False(LevelSelectUI.Instance.gameObject.activeSelf);

		// Dragging left goes on to planet 3, the last one: no arrow further right.
		string last = Run("press 400 450", "move 300 450", "move 200 450", "release", "wait 1", "screen");
		Assert.Contains("label \"Glacia\"", last);
		Assert.DoesNotContain("Arrow_Right", last);
		// Two drags of 200 pixels to the right go back one planet each, from the last planet to
		// the first, which is unlocked.
		string back = Run("press 100 450", "move 300 450", "release", "wait 1", "press 100 450", "move 300 450", "release", "wait 1", "screen");
		Assert.Contains("label \"Aurora\"", back);
		Assert.DoesNotContain("LOCKED", back);
		// A swipe counts in screen pixels: 27 is over the 24 needed.
		Assert.Contains("label \"Pyros\"", Run("press 470 450", "move 457 450", "move 443 450", "release", "wait 1", "screen"));
	}

	[Fact]
	public void LevelPageShowsZonesStarsAndScoreThenGoLoadsTheGame()
	{
		PrefManager.isFirstGame = false;
		PrefManager.setZoneStars(2, 1, 0, 0);
		PrefManager.setZoneStars(0, 1, 1, 0);
		// The best score is saved for zone 1 only, so the zone 2 selected on opening shows none.
		PrefManager.updateZoneScore(1234, 1, 0, 0);
		Home();
		// The highest open zone comes selected: zone 2, no stars, no score; zones 3..9 locked, 10 the boss.
		string level = Run("click HOME_START", "wait 2", "click WORLD_SELECT", "wait 3", "screen");
		Assert.Contains("label \"Zone 1-2\"", level);
		Assert.DoesNotContain("Best score", level);
		// Eight is zones 3 to 9 plus the boss zone 10.
		Assert.Equal(8, Count(level, "sprite Zone_Disabled"));

		string zone1 = Run("click Zone 1", "wait 1", "screen");
		// The score is padded to ten digits: 1234 prints as 0000001234.
		Assert.Contains("label \"- Best score 0000001234 -\"", zone1);
		Assert.Equal(2, Count(zone1, "sprite Star_Full"));

		string medium = Run("click ZONE_DOWN", "wait 1.5", "screen");
		Assert.Contains("label \"Medium\"", medium);
		// The next difficulty shows nine disabled zones, one more than the first page.
		Assert.Equal(9, Count(medium, "sprite Zone_Disabled"));
		// A swipe left of 27 screen pixels, over the 24 needed, raises it again.
		Assert.Contains("label \"Hard\"", Run("press 300 425", "move 287 425", "move 273 425", "release", "wait 1.5", "screen"));

		int mark = Mark();
		// Within half a second of GO a black texture covers the screen. The scene change comes
		// only after the further wait.
		Assert.Contains("texture Black #000000", Run("click ZONE_GO", "wait 0.5", "screen"));
		Run("wait 2");
		Assert.Matches("scene Loading(.|\n)*scene Game", LogFrom(mark));
	}

	[Fact]
	public void AMissingTranslationFileLeavesTheOthersInUse()
	{
		// One more file configured for the language, not in the resources: it is skipped.
		Home();
		// The added entry names a file that is not among the resources, and init is run again so
		// that the list is read anew.
		TextManager.translate.files.Add(new TextManager.ConfigTranslationFile { path = "Translations/en_GB.txt", language = SystemLanguage.English });
		TextManager.translate.init();
		// The settings label still comes out translated, so the entries already in use keep
		// working.
		Assert.Contains("label \"Enhanced\"", Run("click HOME_SETTINGS", "wait 3", "screen"));
	}

	[Fact]
	public void SettingsAreSavedAndReadBackAfterARestart()
	{
		Home();
		string shown = Run("click HOME_SETTINGS", "wait 3", "screen");
		Assert.Contains("sprite Toggle_On at (350, 570)", shown);
		Assert.Contains("label \"Enhanced\"", shown);
		// Policy and restore print only log lines, so those lines are what gets checked; restoring
		// finds nothing, so adsRemoved stays false.
		Run("click SETTINGS_SOUND", "click SETTINGS_VIBRATION", "click SETTINGS_CONTROLS", "click SETTINGS_POLICY", "click RESTORE_ADS", "wait 1");
		Assert.Contains("OpenURL: http://www.studio.example/privacypolicy/", log.ToString());
		Assert.Contains("restore: no purchases found", log.ToString());
		Assert.False(InAppManager.adsRemoved);

		// The new boot reads the settings back from the saved preferences.
		Home();
		string again = Run("click HOME_SETTINGS", "wait 3", "screen");
		// The toggles at 570 and 480 were On before the clicks, and the controls label has changed
		// from Enhanced to Normal.
		Assert.Contains("sprite Toggle_Off at (350, 570)", again);
		Assert.Contains("sprite Toggle_Off at (350, 480)", again);
		Assert.Contains("label \"Normal\"", again);
	}

	[Fact]
	public void EscapeAsksToQuitNoReturnsHomeYesQuits()
	{
		Home();
		Assert.Contains("label \"- Quit? -\"", Run("key Escape", "wait 2", "screen"));
		string home = Run("click QUIT_NO", "wait 2", "screen");
		Assert.DoesNotContain("Quit?", home);
		Assert.Contains("label \"START\"", home);
		Run("key Escape", "wait 2", "click QUIT_YES");
		// Quitting is not requested at the click itself but within the following two seconds.
		Assert.False(Engine.QuitRequested);
		Run("wait 2");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheFirstLaunchSignsInSocialOpensItsPagesAndSignsOutAndInAndAchievementsAreSubmitted()
	{
		Home();
		// Signing in happens during boot, before any click.
		Assert.Contains("signed in to Google Play Games", log.ToString());
		string popup = Run("click HOME_SOCIAL", "wait 2", "screen");
		Assert.Contains("label \"Sign out\"", popup);
		Assert.Contains("label \"Leaderboard\" at", popup);
		Run("click SOCIAL_LEADERBOARD", "click SOCIAL_ACHIEVEMENTS");
		Assert.Contains("open leaderboard page leaderboard_score", log.ToString());
		Assert.Contains("open achievements page", log.ToString());

		string signedOut = Run("click SOCIAL_CONNECT", "wait 1", "screen");
		Assert.Contains("label \"Sign in\"", signedOut);
		// Signed out, the Achievements label turns grey (#808080) and the Leaderboard button takes
		// no touch.
		Assert.Contains("label \"Achievements\" #808080", signedOut);
		Assert.Equal("cannot touch SOCIAL_LEADERBOARD\n", Run("click SOCIAL_LEADERBOARD"));
		// Opened again while signed out, they stay off.
		Assert.Equal("cannot touch SOCIAL_ACHIEVEMENTS\n", Run("click SOCIAL_CLOSE", "wait 2", "click HOME_SOCIAL", "wait 2", "click SOCIAL_ACHIEVEMENTS"));
		// Signed in again, the label is printed with no colour before its position.
		Assert.Contains("label \"Achievements\" at", Run("click SOCIAL_CONNECT", "wait 1", "screen"));

		// Opening More Games submits an achievement, which shows only in the log.
		Run("click SOCIAL_CLOSE", "wait 2", "click HOME_MOREGAMES", "wait 1");
		Assert.Contains("achievement unlocked: achievement_moregames", log.ToString());
	}

	[Fact]
	public void AskForRateComesEveryFifthLaunchUntilYesOrNever()
	{
		// Each boot counts one launch, so starting from 3 this boot does not ask and the next one,
		// the fifth, does.
		PrefManager.Instance.launchCount.val = 3;
		Home();
		Assert.DoesNotContain("Later", Run("screen"));
		// The fifth launch asks; the first time without "never".
		Home();
		string first = Run("screen");
		Assert.Contains("label \"Later\"", first);
		Assert.DoesNotContain("Never ask again", first);
		Run("click ASK4RATE_NO", "wait 1");
		Assert.DoesNotContain("Later", Run("screen"));

		// Setting the count back to 4 makes the next boot the fifth again. Having asked once, it
		// now offers Never ask again.
		PrefManager.Instance.launchCount.val = 4;
		Home();
		Assert.Contains("label \"Never ask again\"", Run("screen"));
		Run("click ASK4RATE_NOASK", "wait 1");
		Assert.True(PrefManager.Instance.ask4RateDisabled.val);

		// Both values are reset so that Yes can be tried; Yes opens the store page and also stops
		// further asks.
		PrefManager.Instance.ask4RateDisabled.val = false;
		PrefManager.Instance.launchCount.val = 4;
		Home();
		Run("click ASK4RATE_YES", "wait 1");
		Assert.Contains("open store page of this game", log.ToString());
		Assert.True(PrefManager.Instance.ask4RateDisabled.val);
	}

	[Fact]
	public void RemoveAdsStaysUnpaidAndBannersStayRequested()
	{
		Home();
		string home = Run("click REMOVE_ADS", "wait 1", "screen");
		// In tests the purchase stays unpaid, so ads are not removed and the button keeps its
		// label.
		Assert.Contains("purchase not paid: " + Kept.RemoveAdsId, log.ToString());
		Assert.False(InAppManager.adsRemoved);
		Assert.Contains("label \"REMOVE ADS\"", home);
		// The mark limits the check to banner requests made from opening Settings on.
		int mark = Mark();
		Run("click HOME_SETTINGS", "wait 3");
		Assert.Contains("banner 0 requested", LogFrom(mark));
	}
}
