// Stand-in for the Android plugin's GameServices (Google Play Games): signs in and out when asked, as on a device with a
// Play Games account (the state lives for the run); prints achievements, scores and the pages it opens; keeps the cloud
// state (AppState) in a file per key under persistentDataPath and answers it back on load.
using System.IO;
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class GameServices
	{
		static bool signedIn;

		public static bool isSignedIn() { return signedIn; }
		public static void signIn()
		{
			signedIn = true;
			Callbacks.Log("signed in to Google Play Games");
			if (Callbacks.handler != null) Callbacks.handler.GameServices_onSignInSucceeded();
		}
		public static void signOut()
		{
			signedIn = false;
			Callbacks.Log("signed out of Google Play Games");
		}
		// A new start of the program is signed out.
		internal static void Reset() { signedIn = false; }

		public static class Achievements
		{
			public class Achievement { public string id; public int currentSteps; }
			public static void unlock(string id) { Callbacks.Log("achievement unlocked: " + id); }
			public static void increment(string id, int steps) { Callbacks.Log("achievement incremented: " + id + " +" + steps); }
			public static void show() { Callbacks.Log("open achievements page"); }
			public static void load() { }
		}

		public static class Leaderboards
		{
			public class Score { public string displayRank; public string displayScore; public bool mine; public string scoreHolderDisplayName; }
			public static void submitScore(string id, long score) { Callbacks.Log("score submitted to " + id + ": " + score); }
			public static void show(string id) { Callbacks.Log("open leaderboard page " + id); }
			public static void showAll() { Callbacks.Log("open leaderboards page"); }
		}

		public static class Quests
		{
			public enum Select { SELECT_ALL_QUESTS }
			public class Quest
			{
				public enum State { Open, Completed }
				public string id;
				public State state;
				public Milestone currentMilestone;
			}
			public class Milestone
			{
				public enum State { notCompleted, claimable }
				public State state;
				public string milestoneId;
				public byte[] reward;
			}
			public static void show(Select select) { }
			public static void claim(string questId, string milestoneId) { }
		}

		public static class Events
		{
			public class Event { public string id; public long value; }
			public static void increment(string id, int increment) { }
			public static void load(bool forceReload) { }
		}

		public static class AppState
		{
			// The cloud: one file a key.
			static string FileOf(int stateKey) { return Path.Combine(UnityEngine.Application.persistentDataPath, "CloudState" + stateKey + ".bin"); }

			public static void updateImmediate(int stateKey, byte[] data)
			{
				File.WriteAllBytes(FileOf(stateKey), data);
				Callbacks.Log("cloud state " + stateKey + " saved: " + data.Length + " bytes");
			}
			public static void load(int stateKey)
			{
				byte[] data = File.Exists(FileOf(stateKey)) ? File.ReadAllBytes(FileOf(stateKey)) : null;
				Callbacks.Log("cloud state " + stateKey + " loaded: " + (data == null ? "nothing kept" : data.Length + " bytes"));
				if (Callbacks.handler != null) Callbacks.handler.GameServices_onStateLoaded(0, stateKey, data);
			}
			public static void resolve(int stateKey, string resolvedVersion, byte[] data) { }
		}
	}
}
