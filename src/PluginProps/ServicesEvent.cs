/*
 * Serializable pairing of an event name with its Android id.
 */
namespace PluginProps
{
	using System;
	
	[System.Serializable]
	public class ServicesEvent
	{
		public string name;
		public string idAndroid;
	}
}
