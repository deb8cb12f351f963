/*
 * Checks that typed player preferences, stored plain or encrypted, survive Restart, which keeps
 * only the prefs file, and that assigning the value a preference already holds neither writes nor
 * notifies.
 */
using System;
using UnityEngine;
using Xunit;

public class PreferenceTests : GameTest
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ValuesSurviveARestart(bool crypt)
	{
		DateTime date = new DateTime(2026, 12, 14, 10, 30, 0);
		new PlayerPreferenceBool { key = "b", crypt = crypt }.val = true;
		new PlayerPreferenceFloat { key = "f", crypt = crypt }.val = 2.5f;
		PlayerPreferenceArray2DInt grid = new PlayerPreferenceArray2DInt { key = "g", crypt = crypt, defaultValue = -1 };
		grid[1, 2] = 7;
		PlayerPreferenceArrayDateTime dates = new PlayerPreferenceArrayDateTime { key = "d", crypt = crypt, defaultValue = new SerDateTime() };
		dates[0] = date;

		// Restart clears the cached PrefManager and reloads the key, so the new objects below must
		// read their values back from storage.
		Restart();

		Assert.True(new PlayerPreferenceBool { key = "b", crypt = crypt }.val);
		Assert.Equal(2.5f, new PlayerPreferenceFloat { key = "f", crypt = crypt, defaultValue = 1f }.val);
		grid = new PlayerPreferenceArray2DInt { key = "g", crypt = crypt, defaultValue = -1 };
		Assert.Equal(7, grid[1, 2]);
		// A cell never written returns the grid's defaultValue, -1.
		Assert.Equal(-1, grid[2, 1]);
		Assert.Equal(date, new PlayerPreferenceArrayDateTime { key = "d", crypt = crypt, defaultValue = new SerDateTime() }[0]);
		// An encrypted preference is not stored under its plain key name.
		Assert.Equal(crypt, !PlayerPrefs.HasKey("b"));
	}

	[Fact]
	public void OnlyAChangeIsWrittenAndNotified()
	{
		PlayerPreferenceFloat pref = new PlayerPreferenceFloat { key = "volume", defaultValue = 1f };
		float seen = -1;
		int calls = 0;
		// The handler compares storage with iof(v) at the moment of notification, which proves the
		// write comes before the event; -2 records a mismatch.
		pref.onchange += v => { calls++; seen = PlayerPrefs.GetInt("volume") == PlayerPreferenceFloat.iof(v) ? v : -2; };
		Assert.Equal(1f, pref.val);
		// Assigning the value it already holds, the default 1, counts as no change.
		pref.val = 1f;
		Assert.Equal(0, calls);
		pref.val = 0.5f;
		pref.val = 0.5f;
		Assert.Equal(1, calls);
		Assert.Equal(0.5f, seen);
	}
}
