using System;

/// <summary>
/// A date kept in two ints, so it can be stored in int slots: i1 holds the high 32 bits of
/// DateTime.ToBinary and i2 the low 32 bits.
/// </summary>
[System.Serializable]
public class SerDateTime
{
	public int i1;
	public int i2;

	public DateTime d {
		get {
			return DateTime.FromBinary(((long)i1 << 32) | (uint)i2);
		}
		set {
			long b = value.ToBinary();
			i1 = (int)(b >> 32);
			i2 = (int)(b & 0xffffffffL);
		}
	}
}
