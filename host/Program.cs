using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads scene 0 as the player does, then runs the typed
/// commands (see Commands) from standard input until quit, the end of input, or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Boot(0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Commands.Run(line);
			if (output == null)
				break;
			Console.Write(output);
		}
	}
}
