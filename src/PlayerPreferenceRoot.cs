using System;
using UnityEngine;

/// <summary>
/// Base of every stored preference. The objects live as fields of other classes, with their key
/// (and crypt) set in the inspector or by the owner. With crypt the value goes through SecurePrefs,
/// which encrypts both the key and the value; otherwise through PlayerPrefs as it is.
/// </summary>
[System.Serializable]
public abstract class PlayerPreferenceRoot
{
	public string key;
	public bool crypt = false;

	// Set once the value has been read from storage, so the subclasses read it only once.
	protected bool initialized = false;

	public abstract void addOnChange(Action a);

	protected static int GetInt(bool crypt, string key, int defaultValue) {
		if (crypt) {
			return SecurePrefs.GetInt(key, defaultValue);
		}
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	protected static void SetInt(bool crypt, string key, int val) {
		if (crypt) {
			SecurePrefs.SetInt(key, val);
		}
		else {
			PlayerPrefs.SetInt(key, val);
		}
	}

	protected static string GetString(bool crypt, string key, string defaultValue) {
		if (crypt) {
			return SecurePrefs.GetString(key, defaultValue);
		}
		return PlayerPrefs.GetString(key, defaultValue);
	}

	protected static void SetString(bool crypt, string key, string val) {
		if (crypt) {
			SecurePrefs.SetString(key, val);
		}
		else {
			PlayerPrefs.SetString(key, val);
		}
	}

	protected static bool HasKey(bool crypt, string key) {
		if (crypt) {
			return SecurePrefs.HasKey(key);
		}
		return PlayerPrefs.HasKey(key);
	}

	protected static void Save(bool crypt) {
		// SecurePrefs saves on every write already.
		if (!crypt) {
			PlayerPrefs.Save();
		}
	}
}
