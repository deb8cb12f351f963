/*
 * Enums passed to plugin calls: ad position bit flags, ad sizes, calendar unit flags, user ad
 * positions and types, and in-app purchase result codes.
 */
namespace PluginProps
{
	public enum AdPos
	{
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64,
	}
	
	public enum AdType
	{
		BANNER = 1,
		SQUARE = 2,
		LEADERBOARD = 3,
		LARGEBANNER = 4,
		SMARTBANNER = 5
	}
	
		
	public enum CalendarUnit
	{
		Year = 4,
		Month = 8,
		Day = 16,
		Hour = 32,
		Minute = 64,
		Second = 128,
		Week = 256,
	}
	
	/// <summary>
	/// Each value is a sum of AdPos flags, e.g. TOPLEFT 3 = LEFT 1 + TOP 2, TOP 34 = TOP 2 +
	/// CENTER_HORIZONTAL 32, CENTER 48 = 16 + 32.
	/// </summary>
	public enum AdUserPos 
	{
		TOPLEFT = 3,
		TOP = 34,
		TOPRIGHT = 6,
		
		LEFT = 17,
		CENTER = 48,
		RIGHT = 20,
		
		BOTTOMLEFT = 9,
		BOTTOM = 40,
		BOTTOMRIGHT = 12,
	}

	public enum AdUserType
	{
		BANNER = 1,
		SQUARE = 2,
	}

	public enum InAppType
	{
		InAppNoPayment = 0,
		InAppNoWantToBuy = 1,
		InAppWantToBuy = 2,
		InAppFailed = 3,
		InAppRestored = 4,
		InAppRestoredFailed = 5,
		InAppBuyed = 6,
		InAppRefound = 7
	}
}
