/*
 * Rebuilds the sibling TimeChildSpawn's children, spread angle and cooldown whenever the weapon
 * level changes.
 */
using UnityEngine;

public class Homing : MonoBehaviour
{
	private int _currentLevel;

	private TimeChildSpawn _spawner;

	[Header("nombre de tirs lancés à chaque level d'arme")]
	public int[] levels = new int[5] {8, 12, 24, 24, 24};

	[Header("Cooldown des tirs à chaque level d'arme")]
	public float[] cooldowns = new float[5] {2, 2.5f, 3, 3, 3};

	[Header("prefabs des tirs")]
	public Drifter[] bullets;

	private void Awake()
	{
		_spawner = this.GetComponent<TimeChildSpawn>();
	}

	public void setLevel(int level)
	{
		level = Mathf.Clamp(level, 0, 4);

		// _currentLevel starts at 0, so a first call with level 0 returns here and leaves the
		// spawner as configured.
		if (_currentLevel == level)
			return;

		_currentLevel = level;

		_spawner.Children.Clear();
		for (int i = 0; i < levels[level]; ++i)
		{
			if (level < 2)
			{
				_spawner.Children.Add(bullets[level]);
			}
			else
			{
				// comme pour le laser il faut alterner les tirs
				int index = (level - 2) * 2 + 2;
				// Level 3 alternates bullets 4 and 5, and level 4 alternates bullets 6 and 7.
				if (i % 2 == 0)
					_spawner.Children.Add(bullets[index]);
				else
					_spawner.Children.Add(bullets[index + 1]);
			}
		}

		// Spreads the shots over a full turn: 8 shots step by 0.25 PI.
		_spawner.ChildrenOrientationOffsetPI = 2f/levels[level];
		_spawner.BaseCooldown = cooldowns[level];
	}
}
