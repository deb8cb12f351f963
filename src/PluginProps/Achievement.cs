/*
 * Serializable data for one achievement: iOS and Android ids, display text, texture, points,
 * maximum and iOS-only strings.
 */
namespace PluginProps
{
	using System;
	using UnityEngine;

	[System.Serializable]
	public class Achievement
	{
		public string idIOS;
		public string idAndroid;
		public Texture2D texture;
		public string name;
		public string description;
		public int points;
		public int maximum;
		public string iosReferenceName;
		public string iosBeforeEarn;
		public string iosAfterEarn;
	}
}
