/*
 * Describes one in-app purchase; paid is an int flag in SecurePrefs under identifier, and only 1
 * reads as true.
 */
namespace PluginProps
{
	using System;
	using UnityEngine;

	[System.Serializable]
	public class InApp
	{
		public event Action<bool> onchange = delegate(bool b) {};

		public string identifier;
		public string price;
		
		public TranslatedString description;
		public TranslatedString title;

		public bool paid {
			get {
				return SecurePrefs.GetInt(identifier, 0) == 1;
			}
			set {
				SecurePrefs.SetInt(identifier, value ? 1:0);
				onchange(value);
			}
		}

		/// <summary>
		/// Raises onchange without storing anything.
		/// </summary>
		public void changed(bool b) {
			Debug.Log ("inapp changed : " + identifier + " " + b);
			onchange (b);
		}
	}


}
