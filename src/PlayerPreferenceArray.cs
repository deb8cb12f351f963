/*
 * Stores preference collections element by element, each under its own key made from the base key
 * plus a bracketed index, so no length is kept and an index never written reads back as
 * defaultValue. Each indexer getter reads through the inherited GetInt or GetString with that
 * default. Each setter writes, calls Save and then raises onchange. Booleans are kept as ints 1
 * and 0, and DateTimes as two ints under suffixed keys.
 */
using System;

public abstract class PlayerPreferenceArrayRoot : PlayerPreferenceRoot
{
	/// <summary>
	/// Builds the per-element key; with key "scores" and index 3 this yields "scores[3]".
	/// </summary>
	protected string key_(int index) {
		return key+"["+index+"]";
	}
	
	/// <summary>
	/// Two-index form; with key "grid", 1 and 2 give "grid[1,2]", which differs from any one-index
	/// key.
	/// </summary>
	protected string key_(int index1, int index2) {
		return key+"["+index1+","+index2+"]";
	}
}

[System.Serializable]
public class PlayerPreferenceArrayInt: PlayerPreferenceArrayRoot
{
	public int defaultValue;

	/// <summary>
	/// Starts with an empty handler so the setter can invoke the event without a null check.
	/// </summary>
	public event Action<int, int> onchange = delegate(int index, int val) {
	};


	public int this[int index] {
		get {
			return GetInt(crypt, key_(index), defaultValue);
		}
		set {
			SetInt(crypt, key_(index), value);
			Save(crypt);
			onchange(index, value);
		}
	}
	
	/// <summary>
	/// Adapts a parameterless callback by ignoring the index and value passed to the event.
	/// </summary>
	public override void addOnChange(Action a) {
		onchange += delegate(int i, int j) { a.Invoke(); };
	}
}

[System.Serializable]
public class PlayerPreferenceArray2DInt: PlayerPreferenceArrayRoot
{
	public int defaultValue;

	public event Action<int, int, int> onchange = delegate(int index1, int index2, int val) {
	};
	
	public int this[int index1, int index2] {
		get {
			return GetInt(crypt, key_(index1, index2), defaultValue);
		}
		set {
			SetInt(crypt, key_(index1, index2), value);
			Save(crypt);
			onchange(index1, index2, value);
		}
	}
	
	public override void addOnChange(Action a) {
		onchange += delegate(int i, int j, int k) { a.Invoke(); };
	}
}

[System.Serializable]
public class PlayerPreferenceArrayString: PlayerPreferenceArrayRoot {
	public string defaultValue;

	public event Action<int, string> onchange = delegate(int index, string val) {
	};
	
	public string this[int index] {
		get {
			return GetString(crypt, key_(index), defaultValue);
		}
		set {
			SetString(crypt, key_(index), value);
			Save(crypt);
			onchange(index, value);
		}
	}
	
	public override void addOnChange(Action a) {
		onchange += delegate(int i, string j) { a.Invoke(); };
	}
}


[System.Serializable]
public class PlayerPreferenceArrayBool: PlayerPreferenceArrayRoot
{
	public bool defaultValue;

	public event Action<int, bool> onchange = delegate(int index, bool val) {
	};
	
	public bool this[int index] {
		get {
			// Any stored int other than 1 reads as false.
			return GetInt(crypt, key_(index), defaultValue ?1:0)==1;
		}
		set {
			SetInt(crypt, key_(index), value ?1:0);
			Save(crypt);
			onchange(index, value);
		}
	}
	
	public override void addOnChange(Action a) {
		onchange += delegate(int i, bool j) { a.Invoke(); };
	}
}

[System.Serializable]
public class PlayerPreferenceArray2DBool: PlayerPreferenceArrayRoot
{
	public bool defaultValue;

	public event Action<int, int, bool> onchange = delegate(int index1, int index2, bool val) {
	};
	
	public bool this[int index1, int index2] {
		get {
			return GetInt(crypt, key_(index1, index2), defaultValue ?1:0)==1;
		}
		set {
			SetInt(crypt, key_(index1, index2), value ?1:0);
			Save(crypt);
			onchange(index1, index2, value);
		}
	}
	
	public override void addOnChange(Action a) {
		onchange += delegate(int i, int j, bool k) { a.Invoke(); };
	}
}


[System.Serializable]
public class PlayerPreferenceArrayDateTime: PlayerPreferenceArrayRoot
{

	/// <summary>
	/// Unlike the other arrays, handlers receive only the new DateTime, not the index.
	/// </summary>
	public event Action<DateTime> onchange = delegate(DateTime i) {};
	
	public SerDateTime defaultValue;

	public override void addOnChange(Action a) {
		onchange += delegate(DateTime i) { a.Invoke(); };
	}

	public DateTime this[int index] {
		get {
			SerDateTime k = new SerDateTime();
			// Only the .i1 key is checked; if it exists, both halves are read into k, whose d then
			// gives the stored DateTime.
			if (HasKey(crypt, key_(index)+".i1")) {
				k.i1 = GetInt(crypt, key_(index)+".i1", 0);
				k.i2 = GetInt(crypt, key_(index)+".i2", 0);
			}
			else {
				k.d = defaultValue.d;
			}
			return k.d;
		}
		set {
			SerDateTime k = new SerDateTime();
			// The DateTime is set on k and then written out as k's i1 and i2 fields, the same pair
			// the getter reads back.
			k.d = value;
			SetInt(crypt, key_(index)+".i1", k.i1);
			SetInt(crypt, key_(index)+".i2", k.i2);
			Save(crypt);
			onchange(k.d);
		}
	}
}
