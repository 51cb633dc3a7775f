/*
 * Runs the game's in-app purchases through Unibill. Start attaches the event handlers and
 * initialises the biller with four product IDs. BuyGold starts a store purchase, or grants the
 * reward directly in TestMode. When a purchase completes, its receipt goes into the AllReciepts
 * list and the reward is granted. Awake loads that list from the "Transactions.jo" ES2 key or
 * creates it empty, and each change rewrites the whole list under that key. The loading modal
 * shown before a purchase or restore is hidden by the completed, failed, deferred and restored
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Unibill;

[System.Serializable]
public class AllReciepts {
	/// <summary>
	/// Grows only through savePurchase; new purchases always append, so a consumable bought twice
	/// leaves two entries with the same ID.
	/// </summary>
	public List<SingleReciept> Reciepts;
}

[System.Serializable]
public class SingleReciept {
	public string ID;
	public string Reciept;
}

public class PurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Created or loaded in Awake, which runs before Start, so the list exists before Unibill is
	/// initialised and can raise any callback.
	/// </summary>
	public AllReciepts Reciepts;
	/// <summary>
	/// When true, BuyGold never contacts the store, so no receipt is stored for the grant.
	/// </summary>
	public bool TestMode;
	/// <summary>
	/// Assigned in Awake, so it points at whichever instance woke last.
	/// </summary>
	public static PurchaseManager Instance;

	// Use this for initialization
	void Start ()
	{
		// Listen to events raised by Unibill.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;


		// The consumables can be bought repeatedly; the NonConsumable ID is the one
		// ReturnMultiplier and the multiplier case of AwardGold look for.
		List<ProductDefinition> supportedProducts = new List<ProductDefinition>() {
			new ProductDefinition("com.brabedor.undeadassault.testgold100", PurchaseType.Consumable),
			new ProductDefinition("com.brabedor.undeadassault.gold8k", PurchaseType.Consumable),
			new ProductDefinition("com.brabedor.undeadassault.gold20k", PurchaseType.Consumable),
			new ProductDefinition("com.brabedor.undeadassault.permgold", PurchaseType.NonConsumable)
		};

		// Runs after the handlers are attached, so they are in place before any event this call
		// can lead to.
		Unibiller.Initialise(supportedProducts);

		
	}

	void onBillerReady(UnibillState state) {
		Debug.Log ("onBillerReady:" + state );
		// On CRITICAL_ERROR the item list is not read at all; in every case this handler only
		// logs.
		if (state != UnibillState.CRITICAL_ERROR) {
			// It is now safe to accesss Unibiller.AllPurchasableItems, Unibiller.AllInventoryItems, and similar lists.
			Debug.Log("Available items:");
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems) {
				if (item.AvailableToPurchase) {
					Debug.Log(string.Join(" - ", new [] {
						item.localizedTitle,
						item.localizedDescription,
						item.isoCurrencySymbol,
						item.priceInLocalCurrency.ToString(),
						item.localizedPriceString
					}));
				}
			}
		}
	}
	
	void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");
		GeneralModal.Instance.HideModal ();

		if (!success) {
			
		}
	}

	void onPurchased (PurchaseEvent e) {
		GeneralModal.Instance.HideModal ();
		Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		Debug.Log (string.Format("{0} has now been purchased {1} times.",e.PurchasedItem.name,Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		// A new purchase always stores its receipt. A non-new event adds one only when no entry
		// with that ID exists: after RestoreAll empties the list, the first restored permgold
		// event is stored and a second one is skipped.
		if (e.IsNewPurchase) {
			savePurchase(e);
		} else {
			CheckForReciept(e);
		}
		// Runs for new and non-new events alike, so a restored purchase grants its reward again.
		AwardGold (e.PurchasedItem.Id);
	}

	void savePurchase(PurchaseEvent e) {
		// The whole list is saved each time, replacing the previous contents of the key.
		Reciepts.Reciepts.Add (new SingleReciept{ID = e.PurchasedItem.Id, Reciept = e.Receipt});
		ES2.Save<AllReciepts> (Reciepts, "Transactions.jo");
	}

	void CheckForReciept(PurchaseEvent e) {
		bool hasReciept = false;
		// Matches on ID only, without comparing receipt text, and scans the full list with no
		// early exit.
		for (int i = 0; i < Reciepts.Reciepts.Count; i++) {
			if(Reciepts.Reciepts[i].ID == e.PurchasedItem.Id) {
				hasReciept = true;
			}
		}
		if (!hasReciept) {
			savePurchase(e);
		}
	}

	void onDeferred (PurchasableItem item) {
		Debug.Log ("Purchase deferred blud: " + item.Id);
		GeneralModal.Instance.HideModal ();
	}

	void onFailed (PurchaseFailedEvent e) {
		Debug.Log ("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log (e.Reason);
		GeneralModal.Instance.HideModal ();
	}

	void Awake () {
		Instance = this;
		if (ES2.Exists ("Transactions.jo")) {
			Reciepts = ES2.Load<AllReciepts>("Transactions.jo");
		} else {
			Reciepts = new AllReciepts{Reciepts = new List<SingleReciept>()};
		}
	}

	public void AwardGold(string SKU) {
		// SKUs not listed here do nothing. Each gold case adds to the inventory, pushes the total
		// with SetGold and saves, then shows the congratulation modal.
		switch (SKU) {
		case "com.brabedor.undeadassault.testgold100":
			InventorySystem.Instance.Gold += 2000;
			DataManager.Instance.SetGold();
			DataManager.Instance.SaveData (2);
			GeneralModal.Instance.ShowModal("Congratulations! You are 2,000 gold pieces richer!");
			break;
		case "com.brabedor.undeadassault.gold8k":
			InventorySystem.Instance.Gold += 8000;
			DataManager.Instance.SetGold();
			DataManager.Instance.SaveData (2);
			GeneralModal.Instance.ShowModal("Congratulations! You are 8,000 gold pieces richer!!");
			break;
		case "com.brabedor.undeadassault.gold20k":
			InventorySystem.Instance.Gold += 20000;
			DataManager.Instance.SetGold();
			DataManager.Instance.SaveData (2);
			GeneralModal.Instance.ShowModal("Congratulations! You are 20,000 gold pieces richer!!");
			break;
		case "com.brabedor.undeadassault.permgold":
			// The permanent item adds no gold. It grants the multiplier, marks the gold shop entry
			// owned, shows its dialog and sends BACKTOIDLE to the PlayMaker FSM on the object
			// found by the name "Prisalia".
			DataManager.Instance.GotMultiplier();
			GoldModal.Instance.setOwned();
			GeneralModal.Instance.ShowDaimyo();
			GameObject.Find ("Prisalia").GetComponent<PlayMakerFSM> ().SendEvent ("BACKTOIDLE");
			break;
		}
	}

	/// <summary>
	/// Returns the receipt of the first stored permgold entry, or an empty string when the list is
	/// empty or holds no such entry.
	/// </summary>
	public string ReturnMultiplier() {
		if (Reciepts.Reciepts.Count == 0) {
			return string.Empty;
		} else {
			for (int i = 0; i < Reciepts.Reciepts.Count; i++) {
				if(Reciepts.Reciepts[i].ID == "com.brabedor.undeadassault.permgold") {
					return Reciepts.Reciepts[i].Reciept;
				}
			}
			return string.Empty;
		}
	}

	public void BuyGold(string SKU) {
		if (TestMode) {
			AwardGold(SKU);
		} else {
			//Loading Modal
			GeneralModal.Instance.ShowLoading();
			// The loading modal stays up until one of the purchase callbacks hides it.
			Unibiller.initiatePurchase (SKU, string.Empty);
		}
	}

	public void RestoreAll() {
		GeneralModal.Instance.ShowLoading ();
		// The stored receipts are cleared and saved before the restore starts, so they stay empty
		// until restored purchases come back through onPurchased.
		Reciepts = new AllReciepts{Reciepts = new List<SingleReciept>()};
		ES2.Save<AllReciepts> (Reciepts, "Transactions.jo");
		Unibiller.restoreTransactions ();
	}
}
