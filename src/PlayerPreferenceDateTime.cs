/*
 * Holds one DateTime preference kept as two ints under key.i1 and key.i2. init loads it once, from
 * those keys or from defaultValue when key.i1 is missing.
 */
using System;

[System.Serializable]
public class PlayerPreferenceDateTime: PlayerPreferenceRoot
{

	public event Action<DateTime> onchange = delegate(DateTime i) {};
	
	public SerDateTime defaultValue;
	SerDateTime val_ = null;
	
	public override void addOnChange(Action a) {
		onchange += delegate(DateTime i) { a.Invoke(); };
	}
	
	private void init() {
		if (!initialized)
		{
			if (val_ == null) {
				val_ = new SerDateTime();
			}

			if (HasKey(crypt, key + ".i1")) {
				val_.i1 = GetInt(crypt, key+".i1", 0);
				val_.i2 = GetInt(crypt, key+".i2", 0);
			}
			else {
				val_.d = defaultValue.d;
			}

			initialized = true;
		}
	}
	
	public DateTime val {
		get {
			init();
			return val_.d;
		}
		set {
			// init runs first so val_ exists before d is assigned; every assignment writes, saves
			// and fires onchange, even when the value is unchanged.
			init();
			val_.d = value;
			initialized = true;
			
			SetInt(crypt, key+".i1", val_.i1);
			SetInt(crypt, key+".i2", val_.i2);
			Save(crypt);
			onchange(val_.d);
		}
	}
}
