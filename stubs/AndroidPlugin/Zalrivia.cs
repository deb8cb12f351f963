// Stand-in for the Android plugin's Zalrivia (cross-promotion, rating prompt): prints what it would open; there is never an app of the day.
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class Zalrivia
	{
		public static void showMoreGames() { Callbacks.Log("open more games"); }
		public static void showOtherGames() { Callbacks.Log("open other games"); }
		public static void showNews() { Callbacks.Log("open news"); }
		public static void startAsk4Rate() { }
		public static void showAsk4Rate() { Callbacks.Log("open rating prompt"); }
		public static void logAppOfDayClick(string id) { Callbacks.Log("app of the day clicked: " + id); }
		public static void sendAppOfTheDay()
		{
			if (Callbacks.handler != null) Callbacks.handler.Zalrivia_AppOfTheDayReady("NOAPPOFDAY");
		}
	}
}
