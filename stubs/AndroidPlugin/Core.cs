// Stand-in for the Android plugin's Core: keeps the event handler, answers as a plain device (not Amazon, no Facebook app), prints what it would open.
using System;
using System.Security.Cryptography;
using System.Text;
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class Core
	{
		public static void Initialize(EventHandler handler) { Callbacks.handler = handler; }
		public static bool IsAmazon() { return false; }
		public static bool HasFacebookApp() { return false; }
		public static string getCountry() { return ""; }

		// Stable for this machine: a hash of its name.
		public static string getUniqueID()
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).Substring(0, 16).ToLowerInvariant();
		}

		public static void share(string msg, string subject, string title, string url) { Callbacks.Log("share: " + title + " / " + subject + " / " + msg + " " + url); }
		public static void showBrowser(string url) { Callbacks.Log("open browser: " + url); }
		public static void showGooglePlayGamePage() { Callbacks.Log("open store page of this game"); }
	}
}
