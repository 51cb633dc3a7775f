// Stands in for the Unibill billing plug-in: a plain stand-in that answers every purchase unpaid, not the real store; only a test's own call completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
	public enum PurchaseType
	{
		Consumable,
		NonConsumable
	}

	public enum UnibillState
	{
		SUCCESS,
		CRITICAL_ERROR
	}

	public class ProductDefinition
	{
		public string Id { get; private set; }
		public PurchaseType Type { get; private set; }

		public ProductDefinition(string id, PurchaseType type)
		{
			Id = id;
			Type = type;
		}
	}

	public class PurchasableItem
	{
		public string Id { get; private set; }
		public string name { get; private set; }
		public PurchaseType PurchaseType { get; private set; }
		public bool AvailableToPurchase { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencySymbol { get; private set; }
		public decimal priceInLocalCurrency { get; private set; }
		public string localizedPriceString { get; private set; }

		public PurchasableItem(string id, PurchaseType type)
		{
			Id = id;
			name = id;
			PurchaseType = type;
			AvailableToPurchase = true;
			localizedTitle = id;
			localizedDescription = string.Empty;
			// Every item gets a zero price in USD and its id as its title, unlike Unibill, which
			// fills these from the store.
			isoCurrencySymbol = "USD";
			priceInLocalCurrency = 0m;
			localizedPriceString = "0.00";
		}
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public bool IsNewPurchase { get; private set; }
		public string Receipt { get; private set; }

		public PurchaseEvent(PurchasableItem item, bool isNewPurchase, string receipt)
		{
			PurchasedItem = item;
			IsNewPurchase = isNewPurchase;
			Receipt = receipt;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Reason { get; private set; }

		public PurchaseFailedEvent(PurchasableItem item, string reason)
		{
			PurchasedItem = item;
			Reason = reason;
		}
	}

	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchaseFailedEvent> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		// No purchase is ever deferred here, so no listener is kept.
		public static event Action<PurchasableItem> onPurchaseDeferred { add { } remove { } }

		static readonly List<PurchasableItem> items = new List<PurchasableItem>();
		static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

		// A new start: no listeners, products or purchases.
		internal static void Reset()
		{
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseFailed = null;
			onPurchaseCompleteEvent = null;
			items.Clear();
			counts.Clear();
		}

		public static PurchasableItem[] AllPurchasableItems
		{
			get { return items.ToArray(); }
		}

		public static void Initialise(List<ProductDefinition> products)
		{
			items.Clear();
			foreach (ProductDefinition product in products)
				items.Add(new PurchasableItem(product.Id, product.Type));
			// Always reports SUCCESS, whatever the products, whereas Unibill can report
			// CRITICAL_ERROR.
			EngineHost.Schedule(0f, () => {
				if (onBillerReady != null)
					onBillerReady(UnibillState.SUCCESS);
			});
		}

		public static void initiatePurchase(string id, string developerPayload)
		{
			PurchasableItem item = Find(id);
			string reason = "unpaid: the billing stand-in takes no payment";
			if (item == null) {
				item = new PurchasableItem(id, PurchaseType.Consumable);
				reason = "unknown product";
			}
			EngineHost.Schedule(0f, () => {
				EngineHost.Print("purchase refused: " + id + " (" + reason + ")");
				if (onPurchaseFailed != null)
					onPurchaseFailed(new PurchaseFailedEvent(item, reason));
			});
		}

		public static void restoreTransactions()
		{
			// Restores nothing and only reports success, whereas Unibill replays earlier
			// non-consumable purchases through onPurchaseCompleteEvent.
			EngineHost.Schedule(0f, () => {
				EngineHost.Print("transactions restored: none");
				if (onTransactionsRestored != null)
					onTransactionsRestored(true);
			});
		}

		public static int GetPurchaseCount(PurchasableItem item)
		{
			int count;
			counts.TryGetValue(item.Id, out count);
			return count;
		}

		// For tests only: completes a purchase of the item with this id, as a paid store would.
		public static void CompletePurchaseForTest(string id)
		{
			PurchasableItem item = Find(id);
			if (item == null)
				throw new ArgumentException("unknown product: " + id);
			int count = GetPurchaseCount(item) + 1;
			counts[id] = count;
			EngineHost.Print("purchase completed by test: " + id);
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent(new PurchaseEvent(item, true, "test-receipt-" + id + "-" + count));
		}

		static PurchasableItem Find(string id)
		{
			foreach (PurchasableItem item in items)
				if (item.Id == id)
					return item;
			return null;
		}
	}
}
