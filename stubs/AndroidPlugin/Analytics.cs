// Stand-in for the Android plugin's Analytics and Alerts: prints what is tracked; keeps the scheduled local notifications in a list.
using System;
using System.Collections.Generic;
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class Analytics
	{
		public static void trackAndDispatch(string track) { Callbacks.Log("track " + track); }
		public static void trackDim(int dimension, string value) { Callbacks.Log("track dimension " + dimension + " = " + value); }
		public static void trackStat(int metric, string value) { Callbacks.Log("track metric " + metric + " = " + value); }
	}

	public static class Alerts
	{
		public class Alert { public long timeMillis; public string title, text, tag; }
		public static readonly List<Alert> scheduled = new List<Alert>();

		public static long currentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		public static void clear() { scheduled.Clear(); }
		public static void add(long timeMillis, string title, string text, string tag)
		{
			scheduled.Add(new Alert { timeMillis = timeMillis, title = title, text = text, tag = tag });
			Callbacks.Log("alert at " + DateTimeOffset.FromUnixTimeMilliseconds(timeMillis).LocalDateTime + ": " + title + " - " + text + " (" + tag + ")");
		}
	}
}
