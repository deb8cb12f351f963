using UnityEngine;

/// <summary>
/// Scene 1, Loading: LoadingUI goes on at once to the scene the menus asked for.
/// </summary>
public static class LoadingScene
{
	public static void Build()
	{
		Kept.Ensure();
		Transform root = Scenes.UIRoot();
		Make.Label(root, "Label", 0, 0, "res_loading");
		Make.Add<LoadingUI>(Make.Node(null, "Loading")).scenesNames = new string[] { "Menus", "Game" };
		Scenes.Done(root);
	}
}
