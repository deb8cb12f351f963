/*
 * Serializable data for one leaderboard: iOS and Android ids, display text, texture and sort
 * direction.
 */
namespace PluginProps
{
	using System;
	using UnityEngine;
	
	[System.Serializable]
	public class Leaderboard
	{
		public string idIOS;
		public string idAndroid;
		public Texture2D texture;
		public string name;
		public string description;
		public bool ascending = true;
	}
}
