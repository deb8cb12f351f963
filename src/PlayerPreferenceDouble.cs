/*
 * Holds one double preference stored as the decimal text of its 64-bit IEEE pattern, so values
 * round-trip bit for bit; it loads lazily and skips writes that leave the value unchanged.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceDouble: PlayerPreferenceRoot
{

	public event Action<double> onchange = delegate(double i) {};

	public double defaultValue;
	double val_ = 0;

	public override void addOnChange(Action a) {
		onchange += delegate(double i) { a.Invoke(); };
	}

	private double itf(string i) {
		return BitConverter.Int64BitsToDouble (Int64.Parse (i));
	}

	/// <summary>
	/// For 1.0 the bits are 4607182418800017408, which is stored as that string.
	/// </summary>
	private string iof(double f) {
		Int64 i = BitConverter.DoubleToInt64Bits (f);
		return string.Empty + i;
	}

	public double val {
		get {
			if (!initialized)
			{
				val_ = itf(GetString(crypt, key, iof(defaultValue)));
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

			SetString(crypt, key, iof(val_));
			Save(crypt);
			onchange(val_);
		}
	}
}
