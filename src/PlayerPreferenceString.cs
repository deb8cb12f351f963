/*
 * Holds one string preference loaded lazily into val_ on first read. A set that Equals the cached
 * value is ignored; any other writes the value, saves and raises onchange.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceString: PlayerPreferenceRoot
{

	public event Action<string> onchange = delegate(string i) {};

	public string defaultValue;
	string val_ = string.Empty;
	
	public override void addOnChange(Action a) {
		onchange += delegate(string i) { a.Invoke(); };
	}

	public string val {
		get {
			if (!initialized)
			{
				val_ = GetString(crypt, key, defaultValue);
				initialized = true;
			}
			return val_;
		}
		set {
			if (initialized && val_.Equals(value))
			{
				return;
			}
			val_ = value;
			initialized = true;

			SetString(crypt, key, val_);	
			Save(crypt);
			onchange(val_);
		}
	}
}
