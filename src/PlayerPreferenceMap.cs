/*
 * Stores string-keyed preference maps, one entry per key formed as the base key plus a bracketed
 * index. Each value is turned to text by the subclass's ser and back by unSer. Get falls back to
 * defaultValue, which is itself passed through unSer. Set writes, saves and raises onchange with
 * the index and value. The concrete maps add an indexer over Get and Set.
 */
using System;

public abstract class PlayerPreferenceStringMapRoot : PlayerPreferenceRoot
{
    /// <summary>
    /// With key "levels" and index "forest" this yields "levels[forest]".
    /// </summary>
    protected string key_(string index)
	{
		return key + "[" + index + "]";
	}
}

[System.Serializable]
public abstract class PlayerPreferenceStringMap<T> : PlayerPreferenceStringMapRoot
{
	/// <summary>
	/// Must be text that unSer accepts; for the int map, an empty or non-numeric default makes
	/// int.Parse throw whenever an entry is missing.
	/// </summary>
	public string defaultValue;
	
	public event Action<string, T> onchange = delegate(string index, T val) {
	};
	
	public T Get(string index) {
		return unSer(GetString(crypt, key_(index), defaultValue));
	}
	
	public void Set(string index, T val) {
		SetString(crypt, key_(index), ser(val));
		Save(crypt);
		onchange(index, val);
	}
	
	public abstract string ser(T t);
	public abstract T unSer(string s);
	
	public override void addOnChange(Action a) {
		onchange += delegate(string i, T j) { a.Invoke(); };
	}
}

[System.Serializable]
public class PlayerPreferenceStringMapOfInt: PlayerPreferenceStringMap<int>
{
	
	public int this[string index] {
		get {
			return Get(index);
		}
		set {
			Set(index, value);
		}
	}
	
	public override string ser(int t) {
		return t.ToString();
	}
	
	public override int unSer(string s) {
		return int.Parse(s);
	}
}

[System.Serializable]
public class PlayerPreferenceStringMapOfBool: PlayerPreferenceStringMap<bool>
{
	
	public bool this[string index] {
		get {
			return Get(index);
		}
		set {
			Set(index, value);
		}
	}
	
	public override string ser(bool t) {
		// True is stored as "t" and false as the empty string; unSer treats any non-empty text as
		// true.
		return t?"t":string.Empty;
	}
	
	public override bool unSer(string s) {
		return s != string.Empty;
	}
}

[System.Serializable]
public class PlayerPreferenceStringMapOfString: PlayerPreferenceStringMap<string>
{
	
	public string this[string index] {
		get {
			return Get(index);
		}
		set {
			Set(index, value);
		}
	}
	
	public override string ser(string t) {
		return t;
	}
	
	public override string unSer(string s) {
		return s;
	}
}

[System.Serializable]
public class PlayerPreferenceStringMapOfDateTime: PlayerPreferenceStringMap<DateTime>
{
	
	public DateTime this[string index] {
		get {
			return Get(index);
		}
		set {
			Set(index, value);
		}
	}
	
	public override string ser(DateTime t) {
		return t.ToBinary().ToString();
	}
	
	/// <summary>
	/// Only FormatException is caught, and it yields the current time rather than a fixed default.
	/// </summary>
	public override DateTime unSer(string s) {
		try
		{
			return DateTime.FromBinary(long.Parse(s));
		}
		catch (FormatException)
		{
			return DateTime.Now;
		}
	}
}
