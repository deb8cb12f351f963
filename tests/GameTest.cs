using System;
using System.IO;
using UnityEngine;

// Each test gets its own persistentDataPath folder and a fresh engine.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Engine.Reset();
		SecurePrefs.reloadKey();
	}

	// What a restart of the program keeps: only the prefs file.
	protected void Restart()
	{
		Engine.Reset();
		SecurePrefs.reloadKey();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
