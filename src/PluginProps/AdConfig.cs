/*
 * Serializable settings for ads. AdConfig holds identifiers per platform and per device class,
 * plus the requested ad kind and position. AdVideoConfig holds video network ids and a ready flag.
 */
namespace PluginProps
{
	using System;
	using UnityEngine;
	
	[System.Serializable]
	public class AdConfig
	{
		[trim]
		public string name;
		
		[trim]
		public string identifierIOS;
		
		[trim]
		public string identifierOnTabletIOS;
		
		[trim]
		public string identifierAndroid;
		
		[trim]
		public string identifierOnTabletAndroid;
		
		[trim]
		public string identifierOnSmallTabletAndroid;
		
		[trim]
		public string identifierWP8;
		
		[trim]
		public string identifierFacebookIOS;
		
		public bool isFacebook = false;
		
		public string[] keywords;

		public AdUserType type;
		public AdUserPos position;

		/// <summary>
		/// Maps the requested type to the type shown: BANNER becomes SMARTBANNER when
		/// Utils.isTablet, SQUARE stays SQUARE, and any other value logs an error and falls back to
		/// BANNER.
		/// </summary>
		public AdType type_istablet {
		    get {
				switch (type)
				{
					case AdUserType.BANNER:
						if (Utils.isTablet)
						{
							return AdType.SMARTBANNER;
						}
						else {
							return AdType.BANNER;
						}
					case AdUserType.SQUARE:
						return AdType.SQUARE;
					default:
						Debug.LogError("wrong case...");
						return AdType.BANNER;
				}
			}
		}
	}

	[System.Serializable]
	public class AdVideoConfig
	{
		public string adcolonyAppID;
		
		public string adcolonyZoneID;
		
		public string vungleID;
		
		public string mediationID;
		
		public bool ready = false;
		
		public string mediationIDIOS;
	}
}
