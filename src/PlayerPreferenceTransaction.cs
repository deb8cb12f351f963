/*
 * Tracks a balance and a running total of decreases, stored under key[current] and key[spend] and
 * loaded together by init. Raising val only changes the balance; lowering it adds the difference
 * to spent, so setting 100 to 70 adds 30. unsafeForce replaces both numbers directly without that
 * accounting. Observers receive the new balance.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

[System.Serializable]
public class PlayerPreferenceTransaction: PlayerPreferenceRoot, IIntObservable
{

	public event Action<int> onchange = delegate(int i) {};

	public int defaultValue;

	int val_ = 0;
	int spent_ = 0;

	public int Get () {
		return val;
	}

	/// <summary>
	/// Adds the handler as is, so it receives the balance, unlike handlers added through
	/// addOnChange.
	/// </summary>
	public void addObserver(Action<int> a) {
		onchange += a;
	}

	public override void addOnChange(Action a) {
		onchange += delegate(int i) { a.Invoke(); };
	}

	private void init() {
		if (!initialized)
		{
			val_ = GetInt (crypt, key + "[current]", defaultValue);
			spent_ = GetInt (crypt, key + "[spend]", 0);
			initialized = true;
		}
	}

	public int val {
		get {
			init();
			return val_;
		}
		set {
			init();
			if (val_ == value)
			{
				return;
			}
			if (value > val_) {
				val_ = value;
			}
			else {
				spent_ += val_ - value;
				val_ = value;
			}
			initialized = true;

			SetInt (crypt, key + "[current]", val_);
			SetInt (crypt, key + "[spend]", spent_);
			Save(crypt);
			onchange (val_);
		}
	}

	public int spent {
		get {
			init();
			return spent_;
		}
	}

	public void unsafeForce(int val, int spent)
	{
		init();
		if (val_ == val && spent_ == spent)
		{
			return;
		}
		val_ = val;
		spent_ = spent;
		SetInt (crypt, key + "[current]", val_);
		SetInt (crypt, key + "[spend]", spent_);
		Save(crypt);
		onchange (val_);
	}
}
