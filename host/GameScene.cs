using UnityEngine;

/// <summary>
/// Scene 3, Game: built by the next issue's work (GameManager, Director and the rest of play).
/// For now it holds only the kept managers.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		Kept.Ensure();
	}
}
