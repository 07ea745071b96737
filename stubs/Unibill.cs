// Stand-in for Unibill (the billing service): it answers unpaid. Initialise reports ready, every
// purchase fails with the store's refusal, and a restore finds nothing. Only a test's own call,
// Unibiller.CompletePurchaseForTest (stand-in only, not reached by the start or any setting), completes
// a purchase. Purchases are kept in memory for the device, that is the data folder.
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
	public enum PurchaseFailureReason
	{
		USER_CANCELLED,
		PAYMENT_DECLINED
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		public PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }

		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason)
		{
			PurchasedItem = item;
			Reason = reason;
		}
	}
}

public enum UnibillState
{
	SUCCESS
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string receipt { get; private set; }

	public PurchasableItem(string id, string receipt)
	{
		Id = id;
		name = id;
		this.receipt = receipt;
	}
}

public static class Unibiller
{
	public static event System.Action<UnibillState> onBillerReady;
	public static event System.Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event System.Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;

	// Purchases per data folder and product.
	static Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static void Initialise(object config)
	{
		Debug.Log("Billing: ready");
		Raise(onBillerReady, UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(string productId)
	{
		int count;
		purchases.TryGetValue(Key(productId), out count);
		return count;
	}

	public static void initiatePurchase(string productId, string developerPayload)
	{
		Debug.Log("Billing: purchase of " + productId + " refused by the store");
		Raise(onPurchaseFailed, new Unibill.PurchaseFailedEvent(new PurchasableItem(productId, null), Unibill.PurchaseFailureReason.PAYMENT_DECLINED));
	}

	public static void restoreTransactions()
	{
		Debug.Log("Billing: restore found no purchases");
	}

	// For tests only: completes a purchase as if the store had been paid.
	public static void CompletePurchaseForTest(string productId)
	{
		purchases[Key(productId)] = GetPurchaseCount(productId) + 1;
		Debug.Log("Billing: purchase of " + productId + " completed");
		Raise(onPurchaseCompleteEvent, new Unibill.PurchaseEvent(new PurchasableItem(productId, "test-receipt-" + productId)));
	}

	static string Key(string productId)
	{
		return Application.persistentDataPath + "|" + productId;
	}

	// A handler of a destroyed behaviour hears nothing (a new game start subscribes anew).
	static void Raise<T>(System.Action<T> handlers, T arg)
	{
		if(handlers == null)
			return;
		foreach(System.Action<T> handler in handlers.GetInvocationList())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if(handler.Target is UnityEngine.Object && owner == null)
				continue;
			handler(arg);
		}
	}
}
