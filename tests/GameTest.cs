using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test gets its own persistentDataPath folder and a fresh engine.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Restart();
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
		Engine.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
