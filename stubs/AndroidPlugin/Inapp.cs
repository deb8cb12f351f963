// Stand-in for the Android plugin's Inapp (billing): every purchase is unpaid and a restore finds nothing.
using AndroidPlugin.Events;

namespace AndroidPlugin
{
	public static class Inapp
	{
		public static void addFakeItem(string itemId, string price) { }
		public static void requestPurchase(string itemId)
		{
			Callbacks.Log("purchase not paid: " + itemId);
			if (Callbacks.handler != null) Callbacks.handler.Inapp_onItemPurchaseNOK(itemId);
		}
		public static void requestRestoreTransactions() { Callbacks.Log("restore: no purchases found"); }
	}
}
