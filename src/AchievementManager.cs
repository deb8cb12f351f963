using UnityEngine;

/// <summary>
/// Achievements are entries of PluginScript's achievement list, found by their identifier.
/// </summary>
public class AchievementManager
{
	private const string PREFIX = "com.renrivan.game.Squadron.";

	// Chain multipliers, as shown (x10 is a multiplier of 9 over the base 1), that give an
	// achievement.
	private static readonly int[] MULTIPLY_STEPS = { 10, 20, 50 };

	public static void submitAchievement(string id)
	{
		PluginScript.Instance.submitAchievement(id);
	}

	public static void checkMultiplyAchievements(float multiplier)
	{
		for (int i = 0; i < MULTIPLY_STEPS.Length; i++)
		{
			if (multiplier + 1 >= MULTIPLY_STEPS[i])
				submitAchievement(PREFIX + "Multiply" + MULTIPLY_STEPS[i]);
		}
	}

	// Ten kills in one use of the blade.
	public static void bladeAchievement()
	{
		submitAchievement(PREFIX + "Blade");
	}

	// One per ship, shipIndex 0..3: "Maxpower1".."Maxpower4".
	public static void maxPowerShip(int shipIndex)
	{
		submitAchievement(PREFIX + "Maxpower" + (shipIndex + 1));
	}
}
