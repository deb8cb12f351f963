/*
 * Holds one enum preference stored as its integer value, with the default given by member name and
 * parsed on first read. Handlers go into a combined delegate that can grow but never shrink.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public abstract class PlayerPreferenceEnumRoot : PlayerPreferenceRoot
{

}

[System.Serializable]
public class PlayerPreferenceEnum<E>: PlayerPreferenceEnumRoot
{

	public event Edelegate onchange {
		add {
			if (onchange_ == null)
			{
				onchange_ = value;
			}
			else {
				onchange_ = (Edelegate)Delegate.Combine(onchange_, value);
			}
		}
		remove {
			// Removing a handler always throws, so subscriptions last for the object's lifetime.
			throw new UnityException("cannot remove delegates");
		}
	}

	public delegate void Edelegate(E e);
	public string defaultValue;
	E val_;
	Edelegate onchange_;
	
	public override void addOnChange(Action a) {
		onchange_ = (Edelegate)Delegate.Combine(onchange_, new Edelegate (delegate(E i) { a.Invoke(); }));
	}
	
	public E val {
		get {
			if (!initialized)
			{
				// Enum.Parse throws if defaultValue is not a member name of E.
				val_ = (E)Enum.ToObject(typeof(E), GetInt(crypt, key, Convert.ToInt32(Enum.Parse(typeof(E), defaultValue))));
				initialized = true;
			}
			return val_;
		}
		set {
			val_ = value;
			initialized = true;
			
			SetInt(crypt, key, Convert.ToInt32(val_));
			Save (crypt);
			if (onchange_ != null)
			{
				onchange_(val_);
			}
		}
	}
}
