using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The Game scene's jobs, played from the level page with the same typed commands as the start.
// Zone 1-2 (P01_Level02) is played (1-5 for the extra ship): zone 1 is the tutorial of the first game.
public class PlayTests : GameTest
{
	// The score label (the first ten-digit label on screen).
	static int Score(string screen)
	{
		return int.Parse(Regex.Match(screen, "label \"(\\d{10})\"").Groups[1].Value);
	}

	[Fact]
	public void ALevelIsPlayedToItsEndSavedAndContinueLoadsTheNextZone()
	{
		Play();
		Assert.Contains("sprite Laser_Beam", Run("press 240 150", "wait 3", "screen"));
		Assert.Contains("sprite Ship_0 at (300, 150)", Run("move 300 150", "wait 0.5", "screen"));

		// The scenery covers the screen down to its bottom edge as it scrolls.
		Run("move 240 150", "wait 5");
		Assert.True(Scrolling.Instance.Blocks.Min(b => b.CurrentBounds.min.y) <= Camera.main.transform.position.y - Camera.main.orthographicSize);

		// The page shows the saved score, new best on a first clear; the three stars are saved, zone 3 opens.
		string end = Run("wait 20", "screen");
		Assert.Equal(3, Count(end, "sprite Star_Full"));
		Assert.Contains("label \"" + PrefManager.getZoneScore(1, 1, 0).ToString("D10") + "\"", end);
		Assert.Contains("label \"New best score!\"", end);
		Assert.Equal(3, PrefManager.getZoneStars(1, 1, 0));
		Assert.True(PrefManager.isZoneAvailable(1, 2, 0));

		int mark = Mark();
		Run("click Button_Continue", "wait 2");
		Assert.Contains("Loading level : Levels/Planet01/P01_Level03", LogFrom(mark));
		// Held, the next zone plays at the first play's speed to its end.
		Assert.Contains("label \"Good job!\"", Run("press 240 150", "wait 28.5", "screen"));
	}

	[Fact]
	public void ReleasingSlowsTimeAnotherShipIsPickedAndTouchingAgainFiresItsWeapon()
	{
		Play();
		Run("press 240 150", "wait 3", "release", "wait 1");
		Assert.Equal(0.15f, Time.timeScale, 3);
		Assert.Contains("sprite Ship_1 at (240, 150)", Run("click Button_ShipSelect#1", "wait 1", "screen"));

		string dispersed = Run("press 240 150", "wait 1.5", "screen");
		Assert.Equal(1f, Time.timeScale, 3);
		Assert.Contains("sprite Homing_Shot", dispersed);
		Assert.DoesNotContain("Laser_Beam", dispersed);

		// Released at the right edge, the other ships form on its left, all on screen.
		string formed = Run("move 450 150", "wait 1", "release", "wait 1", "screen");
		Assert.Contains("sprite Ship_1 at (450, 150)", formed);
		Assert.Contains("sprite Ship_0 at (270, 150)", formed);
		Assert.Contains("sprite Ship_2 at (330, 150)", formed);
		Assert.Contains("sprite Ship_3 at (390, 150)", formed);
	}

	[Fact]
	public void TheBombClearsEnemyBulletsAndDestroysTheEnemiesOnScreen()
	{
		Play();
		string before = Run("press 240 150", "wait 7.5", "screen");
		Assert.Contains("sprite Enemy_Bullet", before);
		Assert.Contains("sprite Enemy_Gunner", before);

		// The gunners are out of the laser's line: only the bomb reaches them.
		string after = Run("click Button_Bomb", "wait 1.3", "screen");
		Assert.DoesNotContain("Enemy_Bullet", after);
		Assert.DoesNotContain("Enemy_Gunner", after);
		Assert.Contains("sprite Explosion_", after);
		Assert.True(Score(after) > Score(before));
	}

	[Fact]
	public void LosingTheLastShipShowsGameOverAndRetryRestartsTheLevel()
	{
		Play();
		// Held where the rammers come into their line, before the homing shots can reach them, every
		// ship in turn is hit.
		string over = Run("press 240 150", "wait 0.5", "move 30 50", "wait 28", "screen");
		Assert.Contains("label \"Game over\"", over);
		Assert.Equal(4, Count(over, "sprite Ship_Destroyed"));

		int mark = Mark();
		string again = Run("release", "click Button_Retry", "wait 3", "screen");
		Assert.Contains("Loading level : Levels/Planet01/P01_Level02", LogFrom(mark));
		Assert.Contains("label \"0000000000\"", again);
		Assert.Contains("sprite Ship_0 at (240, 150)", again);
		// Held, the level plays again at the first play's speed to its end.
		Assert.Contains("label \"Good job!\"", Run("press 240 150", "wait 28.5", "screen"));
	}

	[Fact]
	public void TheExtraShipPickupBringsALostShipBackToTheShipSelectPanel()
	{
		// Zone 1-5 drops the extra ship late in the level; the first ship is lost in the rammers' line.
		Play(5);
		string lost = Run("press 240 150", "wait 0.5", "move 240 50", "wait 4.5", "move 240 150", "wait 1", "screen");
		Assert.Equal(1, Count(lost, "sprite Ship_Destroyed"));

		Assert.DoesNotContain("Ship_Destroyed", Run("wait 15", "screen"));
		Assert.Contains("sprite Ship_0 at (240, 150)", Run("release", "wait 0.5", "click Button_ShipSelect#0", "wait 1", "screen"));
	}

	[Fact]
	public void AContinueAfterAnAdResumesTheLevelSlowed()
	{
		// With the test's ad ready, losing every ship offers a continue; after the ad the level goes on, slowed.
		Play();
		Advertisement.TestMakeAdReady();
		Assert.Contains("label \"Continue?\"", Run("press 240 150", "wait 0.5", "move 30 50", "wait 28", "screen"));

		int mark = Mark();
		Run("release", "click Button_Yes", "wait 3");
		Assert.Contains("[UnityAds] show rewardedVideoZone: Finished", LogFrom(mark));
		Assert.DoesNotContain("Loading level", LogFrom(mark));
		Assert.Equal(0.15f, Time.timeScale, 3);
	}

	[Fact]
	public void PauseButtonAndEscapeOpenThePausePageWhereSoundTurnsOffAndResumeGoesOn()
	{
		Play();
		// The pause button shows while the ships are in formation.
		string paused = Run("press 240 150", "wait 3", "release", "wait 1", "click Button_Pause", "wait 1", "screen");
		Assert.Contains("label \"Zone 1-2 : Easy\"", paused);
		Assert.Equal(0f, Time.timeScale);

		Assert.Contains("sprite Sound_Off", Run("click Button_Sound", "wait 0.5", "screen"));
		Assert.False(PrefManager.soundEnabled);

		Assert.DoesNotContain("label \"Resume\"", Run("click Button_Resume", "wait 1", "screen"));
		Assert.True(Time.timeScale > 0);
		Assert.Contains("label \"Resume\"", Run("key Escape", "wait 1", "screen"));
	}

	[Fact]
	public void PowerUpsRaiseThePowerLevelAndTheWeaponWithIt()
	{
		Play();
		string s = Run("press 240 150", "wait 16", "screen");
		Assert.Equal(2, Count(s, "sprite Laser_Beam"));
		Assert.Equal(1, Count(s, "sprite Level_Dot"));
	}
}
