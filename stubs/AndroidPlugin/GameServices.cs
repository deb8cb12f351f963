// Stand-in for the Android plugin's GameServices (Google Play Games): never signed in, so sign-in fails and every call made signed out does nothing.
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class GameServices
	{
		public static bool isSignedIn() { return false; }
		public static void signIn()
		{
			Callbacks.Log("sign-in failed: no Google Play Games here");
			if (Callbacks.handler != null) Callbacks.handler.GameServices_onSignInFailed();
		}
		public static void signOut() { }

		public static class Achievements
		{
			public class Achievement { public string id; public int currentSteps; }
			public static void unlock(string id) { }
			public static void increment(string id, int steps) { }
			public static void show() { }
			public static void load() { }
		}

		public static class Leaderboards
		{
			public class Score { public string displayRank; public string displayScore; public bool mine; public string scoreHolderDisplayName; }
			public static void submitScore(string id, long score) { }
			public static void show(string id) { }
			public static void showAll() { }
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
			public static void updateImmediate(int stateKey, byte[] data) { }
			public static void load(int stateKey) { }
			public static void resolve(int stateKey, string resolvedVersion, byte[] data) { }
		}
	}
}
