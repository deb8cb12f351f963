using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test gets its own persistentDataPath folder and a fresh engine; the log is captured.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Console.SetOut(log);
		Restart();
	}

	// Runs the start's command lines; returns what they print.
	protected static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	protected static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	// Where the log is now, and the log from such a mark on.
	protected int Mark()
	{
		return log.GetStringBuilder().Length;
	}

	protected string LogFrom(int start)
	{
		return log.ToString().Substring(start);
	}

	// A returning player (tutorial done, the zone open: 1-2 by default) goes START, SELECT, GO: it waits for a hold.
	protected void Play(int zone = 2)
	{
		PrefManager.isFirstGame = false;
		PrefManager.firstLevelFinished = true;
		PrefManager.setZoneStars(0, 1, zone - 1, 0);
		Scenes.Boot(2);
		Run("wait 2.5", "click HOME_START", "wait 2", "click WORLD_SELECT", "wait 3", "click ZONE_GO", "wait 4");
		Assert.Contains("Loading level : Levels/Planet01/P01_Level0" + zone, log.ToString());
	}

	// What a restart of the program keeps: only the prefs file.
	protected void Restart()
	{
		Engine.Reset();
		SecurePrefs.reloadKey();
		// PrefManager keeps its values after the first read: a new program makes a new one.
		typeof(PrefManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
