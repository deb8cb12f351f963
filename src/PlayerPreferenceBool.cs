/*
 * Holds one boolean preference stored as int 1 or 0, loaded lazily on first read and cached in
 * val_; a write that changes the value stores it, calls Save and raises onchange.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceBool: PlayerPreferenceRoot
{
	public event Action<bool> onchange = delegate(bool i) {};

	public bool defaultValue;
	bool val_ = false;

	public override void addOnChange(Action a) {
		onchange += delegate(bool i) { a.Invoke(); };
	}

	public bool val {
		get {
			if (!initialized)
			{
				val_ = GetInt(crypt, key, defaultValue ? 1 : 0) == 1;
				initialized = true;
			}
			return val_;
		}
		set {
			if (initialized && val_ == value)
			{
				return;
			}
			val_ = value;
			initialized = true;

			SetInt(crypt, key, val_ ? 1 : 0);
			Save(crypt);
			onchange(val_);
		}
	}
}
