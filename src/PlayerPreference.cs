/*
 * Reads the stored int on first access and keeps it; each write of a different value stores it,
 * saves it and tells the onchange observers.
 */
using System;
using UnityEngine;

/// <summary>
/// An int preference. Observable, so achievements can follow it.
/// </summary>
[System.Serializable]
public class PlayerPreference: PlayerPreferenceRoot, IIntObservable
{

	public event Action<int> onchange = delegate(int i) {};

	public int defaultValue;
	int val_ = 0;

	public int Get () {
		return val;
	}

	public void addObserver(Action<int> a) {
		onchange += a;
	}

	public override void addOnChange(Action a) {
		onchange += delegate(int i) { a.Invoke(); };
	}

	public int val {
		get {
			if (!initialized)
			{
				val_ = GetInt(crypt, key, defaultValue);
				initialized = true;
			}
			return val_;
		}
		set {
			// Before the first read, val_ is just 0, so a write always goes through, even a write
			// of 0.
			if (initialized && val_ == value)
			{
				return;
			}
			val_ = value;
			initialized = true;

			SetInt(crypt, key, val_);
			Save(crypt);
			onchange(val_);
		}
	}
}
