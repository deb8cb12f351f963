using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's timeline objects, added to the Game scene's pool after GamePrefabs.Build and
/// played by planet 1 zone 1's level file after the level start: each step with the flags it
/// sets when it comes (player moves, ship shoots, ship selection, timeline paused), how long it
/// stays in beats when it does not end itself (0: until it does), and the hint it shows (the
/// hand with a picture of what to do). Also the tutorial's music.
/// </summary>
public static class TutoPrefabs
{
	public static void Add(List<PooledGameobject> pool, MusicLibrary library)
	{
		library.Musics.Add(BossPrefabs.Music("Tuto Stage", 90));
		// The level start's hand, alone where a step shows several.
		GameObject hand = BossPrefabs.Find(pool, "LevelStart").GetComponent<LevelStart>().tutoHand;

		// Ship 0 back at the start, shooting off, until a hold.
		Step<TutoPhase01>("TutoPhase01", false, false, false, true, 0, Hint("Tuto_Hold"));
		Step<TutoPhase02_1>("TutoPhase02_1", true, false, false, false, 1, null);
		Step<TutoPhase02_2>("TutoPhase02_2", true, false, false, false, 6, Hint("Tuto_Move"));
		Step<TutoPhase02_3>("TutoPhase02_3", true, false, false, false, 6, Hint("Tuto_Dodge"));
		Step<TutoPhase03_1>("TutoPhase03_1", true, true, false, false, 1, null);
		// Power-ups until power 1, then releasing opens the ship selection, each of the three other
		// ships is picked (then held), a touch plays on.
		Step<TutoPhase04>("TutoPhase04", true, true, false, true, 0, null);
		Step<TutoPhase05_1>("TutoPhase05_1", true, true, true, true, 0, Hint("Tuto_Release"));
		Step<TutoPhase05_2>("TutoPhase05_2", false, true, true, true, 0, hand);
		Step<TutoPhase05_3>("TutoPhase05_3", false, true, true, true, 0, Hint("Tuto_Touch"));
		// Releasing gives the bomb, then the bomb is used.
		Step<TutoPhase08_1>("TutoPhase08_1", true, true, false, true, 0, Hint("Tuto_Release"));
		Step<TutoPhase08_2>("TutoPhase08_2", false, true, false, true, 0, Hint("Tuto_Bomb"));
		Step<TutoPhaseEnd>("TutoPhaseEnd", false, false, false, true, 0, null);
	}

	static void Step<T>(string name, bool interaction, bool shoot, bool selector, bool paused, float beats, GameObject hint) where T : TutoSpawner
	{
		T step = GamePrefabs.Spawner<T>(name, Vector3.zero, Vector3.zero, 0.5f, hint);
		step.playerInteraction = interaction;
		step.playerShoot = shoot;
		step.shipSelectorEnabled = selector;
		step.timeLinePaused = paused;
		if (beats > 0)
		{
			Drifter d = step.GetComponent<Drifter>();
			d.Movements[0] = GamePrefabs.Move(0, 0, beats);
			d.Loops[0] = 1;
		}
	}

	/// <summary>The hand with the picture of what to do above it (an inactive root, copied where the step puts it).</summary>
	static GameObject Hint(string picture)
	{
		UIWidget root = Make.Widget(null, picture);
		Make.Sprite(root.transform, "Tuto_Hand", 0, 0, "Tuto_Hand", 80, 80).depth = 50;
		Make.Sprite(root.transform, "Hint", 0, 80, picture, 300, 60).depth = 50;
		root.gameObject.SetActive(false);
		return root.gameObject;
	}
}
