/*
 * Holds one float preference stored as an int holding the same 32 bits, so the value round-trips
 * exactly; it loads lazily, caches in val_, and only writes, saves and notifies on change.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceFloat: PlayerPreferenceRoot
{

	public event Action<float> onchange = delegate(float i) {};

	public float defaultValue;
	float val_ = 0.0f;

	public override void addOnChange(Action a) {
		onchange += delegate(float i) { a.Invoke(); };
	}

	public static float itf(int i) {
		byte[] bytes = BitConverter.GetBytes(i);
		return BitConverter.ToSingle (bytes, 0);
	}
	
	/// <summary>
	/// Reinterprets the bytes rather than converting the number: 1.0f becomes 1065353216.
	/// </summary>
	public static int iof(float f) {
		byte[] bytes = BitConverter.GetBytes(f);
		return BitConverter.ToInt32 (bytes, 0);
	}

	public float val {
		get {
			if (!initialized)
			{
				val_ = itf(GetInt(crypt, key, iof(defaultValue)));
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

			SetInt(crypt, key, iof(val_));
			Save(crypt);
			onchange(val_);
		}
	}
}
