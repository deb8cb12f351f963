using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The tutorial (planet 1 zone 1 of the first game) and a boss zone, played with the start's typed commands.
public class BossAndTutorialTests : GameTest
{
	// Plays on by quarter seconds (an explosion shows 0.4 s) until the screen shows the part, at most the
	// seconds given, and returns that screen. While a finger is down in the tutorial (the ship has its shield),
	// the ship goes under the lowest falling star, else power-up: their columns are random.
	static string Until(string part, float seconds)
	{
		return Until(s => s.Contains(part), seconds);
	}

	static string Until(System.Func<string, bool> done, float seconds)
	{
		string s = Run("screen");
		for (float t = 0; t < seconds && !done(s); t += 0.25f)
		{
			Match ship = Regex.Match(s, "sprite Shield at \\((\\d+), ");
			string move = "";
			foreach (string kind in new[] { "Generic", "Star" })
				foreach (Match p in Regex.Matches(s, "sprite PowerUp_" + kind + " at \\((\\d+), (\\d+)\\)"))
					if (ship.Success && Input.GetMouseButton(0) && int.Parse(p.Groups[2].Value) > 150)
						move = "move " + (Input.mousePosition.x + int.Parse(p.Groups[1].Value) - int.Parse(ship.Groups[1].Value)) + " 150";
			s = Run(move, "wait 0.25", "screen");
		}
		return s;
	}

	[Fact]
	public void TheTutorialWaitsForEachStepThenSavesItsStarsAndOpensZone2()
	{
		Scenes.Boot(0);
		Assert.Contains("label \"Hold to fly\"", Run("wait 2", "click PlayNow", "wait 3", "click HOME_START", "wait 4", "screen"));
		Assert.Contains("Loading level : Levels/Planet01/P01_Level01", log.ToString());
		Run("press 240 150", "wait 0.3", "release");
		Assert.Contains("sprite Tuto_Hold", Until("Tuto_Hold", 3));
		Assert.Contains("sprite Tuto_Hold", Run("wait 3", "screen"));
		Run("press 240 150");
		Assert.Contains("sprite Tuto_Move", Until("Tuto_Move", 5));

		// Power-ups fall until the power is full, then a release is asked.
		Assert.Contains("sprite PowerUp_Generic", Until("PowerUp_Generic", 12));
		Assert.True(ShipSelector.Instance.currentShipPower < 1);
		Assert.Contains("sprite Tuto_Release", Until("Tuto_Release", 30));
		Assert.True(ShipSelector.Instance.currentShipPower >= 1);

		// Releasing brings a hand over each other ship; each is picked and held, then a touch plays on.
		Run("release");
		Assert.Equal(3, Count(Until("Tuto_Hand", 4), "sprite Tuto_Hand"));
		for (int i = 1; i <= 3; i++)
		{
			Assert.DoesNotContain("Tuto_Touch", Run("screen"));
			Run("click Button_ShipSelect#" + i, "wait 0.5", "press 240 400", "wait 0.3", "release", "wait 0.3");
		}
		Assert.Contains("sprite Tuto_Touch", Until("Tuto_Touch", 3));
		Run("press 240 150");
		Assert.Contains("sprite Tuto_Release", Until("Tuto_Release", 10));

		// Releasing gives the bomb; a touch does not end the step, using the bomb does.
		Run("release");
		Assert.Contains("sprite Tuto_Bomb", Until("Tuto_Bomb", 3));
		Assert.Contains("sprite Tuto_Bomb", Run("press 240 150", "wait 1", "release", "wait 1", "screen"));
		Assert.Contains("sprite Bomb_Explosion", Run("click Button_Bomb", "wait 0.2", "screen"));
		Assert.DoesNotContain("Tuto_", Run("press 240 150", "wait 1", "screen"));

		// A new touch flies to the end: the page shows the three stars caught, saved; zone 2 opens.
		Run("release", "wait 0.2", "press 240 150");
		Assert.Contains("label \"Good job!\"", Until("Good job!", 20));
		Assert.Equal(3, Count(Run("wait 8", "screen"), "sprite Star_Full"));
		Assert.Equal(3, PrefManager.getZoneStars(1, 0, 0));
		Assert.True(PrefManager.isZoneAvailable(1, 1, 0));
	}

	[Fact]
	public void LiftedBeforeEachReleaseStepTheTutorialStillWaitsForEveryShipAndTheBomb()
	{
		Scenes.Boot(0);
		Run("wait 2", "click PlayNow", "wait 3", "click HOME_START", "wait 4", "press 240 150", "wait 0.3", "release");
		Until("Tuto_Hold", 3);
		Run("press 240 150");
		// Lifted once the power is full, before the release step comes: that step ends at once and the
		// hands come; each later lift keeps the timeline held until every ship is picked.
		Until(s => ShipSelector.Instance.currentShipPower >= 1, 40);
		Run("release");
		Assert.Equal(3, Count(Until("Tuto_Hand", 30), "sprite Tuto_Hand"));
		for (int i = 1; i <= 3; i++)
		{
			Assert.True(Director.Instance.ProgressPaused);
			Run("click Button_ShipSelect#" + i, "wait 0.5", "press 240 400", "wait 0.3", "release", "wait 0.3");
		}
		Until("Tuto_Touch", 10);

		// Lifted again before the second release step: the bomb step holds the timeline through a touch.
		Run("press 240 150", "wait 1", "release");
		Until("Tuto_Bomb", 30);
		Run("press 240 150", "wait 1", "release", "wait 1");
		Assert.True(Director.Instance.ProgressPaused);
		Assert.Contains("sprite Bomb_Explosion", Run("click Button_Bomb", "wait 0.2", "screen"));
		Assert.DoesNotContain("Tuto_", Run("press 240 150", "wait 1", "screen"));
	}

	[Fact]
	public void RestartedFromPauseTheTutorialWaitsForEveryShipAgain()
	{
		Scenes.Boot(0);
		Run("wait 2", "click PlayNow", "wait 3", "click HOME_START", "wait 4");
		for (int play = 0; play < 2; play++)
		{
			Run("press 240 150", "wait 0.3", "release");
			Until("Tuto_Hold", 3);
			Run("press 240 150");
			Until("Tuto_Release", 40);
			Run("release");
			Until("Tuto_Hand", 4);
			for (int i = 1; i <= 3; i++)
				Run("click Button_ShipSelect#" + i, "wait 0.5", "press 240 400", "wait 0.3", "release", "wait 0.3");
			Assert.Contains("sprite Tuto_Touch", Until("Tuto_Touch", 3));
			Run("click Button_Pause", "wait 1", "click Button_Restart", "wait 4");
		}
	}

	[Fact]
	public void TheBossComesAfterItsWarningLosesItsArmsAndPhasesAndItsDeathEndsTheLevel()
	{
		PrefManager.isFirstGame = false;
		PrefManager.firstLevelFinished = true;
		PrefManager.setZoneStars(0, 1, 9, 0);
		Scenes.Boot(2);
		Run("wait 2", "click HOME_START", "wait 2", "click WORLD_SELECT", "wait 2", "click ZONE_GO", "wait 6");
		Assert.Contains("Loading level : Levels/Planet01/P01_Level10", log.ToString());

		// The warning, then the boss holds the timeline. Beside it, its patterns hit every ship: game over
		// with no continue, even with an ad ready.
		Advertisement.TestMakeAdReady();
		Run("press 240 200");
		Assert.Contains("sprite Boss_Warning", Until("Boss_Warning", 15));
		Assert.Contains("sprite Boss_01", Until("Boss_01", 10));
		Assert.True(Director.Instance.ProgressPaused);
		Until(s => Count(s, "sprite Boss_Arm") == 2, 30);
		Run("move 290 200");
		Assert.Equal(4, Count(Until("Game over", 40), "sprite Ship_Destroyed"));
		Assert.DoesNotContain("Continue?", Run("wait 2", "screen"));

		// Retried: beside each arm (the core's ring crosses right under them) until it explodes, then under the
		// core through its phases to its death.
		int mark = Mark();
		Run("release", "click Button_Retry", "wait 3", "press 240 200");
		string armed = Until(s => s.Contains("sprite Boss_01 at (240, 600)") && Count(s, "sprite Boss_Arm") == 2, 40);
		Assert.Equal(2, Count(armed, "sprite Boss_Arm"));
		Assert.Contains("To phase 1: Fight", LogFrom(mark));
		Run("move 120 200");
		Assert.Matches("sprite Explosion_\\d at \\(130, ", Until(s => Count(s, "sprite Boss_Arm") == 1, 20));
		Run("move 360 200");
		Assert.Matches("sprite Explosion_\\d at \\(350, ", Until(s => !s.Contains("Boss_Arm"), 20));
		Run("move 240 200");
		Until(s => LogFrom(mark).Contains("To phase 2: Wounded"), 30);
		Assert.InRange(Object.FindObjectOfType<Boss>().HpPool / 200, 0.2f, 0.5f);
		string dead = Until(s => !s.Contains("Boss_01"), 40);
		Assert.Matches("To phase 2: Wounded(.|\n)*To phase 3: Last stand", LogFrom(mark));
		Assert.Matches("sprite Explosion_\\d at \\(240, ", dead);
		Assert.DoesNotContain("Enemy_Bullet", dead);

		// The level ends as any level: saved, planet 2 opens; the boss is counted.
		Assert.Contains("label \"Good job!\"", Until("Good job!", 10));
		Assert.Equal(3, PrefManager.getZoneStars(1, 9, 0));
		Assert.True(PrefManager.isZoneAvailable(2, 0, 0));
		Assert.Equal(1, PrefManager.Instance.bossDestroyed.val);
	}
}
