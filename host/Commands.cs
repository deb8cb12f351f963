using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The typed commands of the start, one a line, shared by Program and the tests:
/// wait SECONDS (frames of 1/60 s), click NAME (the active object of that name, as a finger on
/// it: OnPress(true), OnPress(false), OnClick), press X Y / move X Y / release (the finger in
/// screen pixels), key Escape, screen (what a person sees), gui TEXT (the OnGUI button whose text
/// begins with TEXT), background / foreground (OnApplicationPause(true/false), as when the app
/// leaves and comes back), quit. Input commands run one frame.
/// </summary>
public static class Commands
{
	/// <summary>Runs one line; returns what it prints ("" for nothing), null for quit.</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		switch (w[0])
		{
			case "wait":
				Engine.Run(Number(w[1]));
				return "";
			case "click":
				return Click(line.Trim().Substring(5).Trim());
			case "press":
			case "move":
				Input.SetTouch(true, new Vector3(Number(w[1]), Number(w[2]), 0));
				break;
			case "release":
				Input.SetTouch(false, Input.mousePosition);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "screen":
				return UIScreen.Describe();
			case "gui":
				string text = line.Trim().Substring(3).Trim();
				if (!GUILayout.Press(text))
					return "no gui button " + text + "\n";
				break;
			case "background":
			case "foreground":
				Engine.ApplicationPause(w[0] == "background");
				return "";
			case "quit":
				return null;
			default:
				return "unknown command: " + line.Trim() + "\n";
		}
		Engine.Frame();
		return "";
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Clicks the first active object of that name that a finger could touch.</summary>
	static string Click(string name)
	{
		bool seen = false;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.name != name)
				continue;
			seen = true;
			if (UICamera.Click(t.gameObject))
			{
				Engine.Frame();
				return "";
			}
		}
		return (seen ? "cannot touch " : "nothing named ") + name + "\n";
	}
}
