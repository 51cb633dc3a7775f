/*
 * Builds the seven-entry upgrade shop and carries out purchases against InventorySystem. On enable
 * it first invokes the CheckUpgrade listeners. LoadItems then destroys the buttons it made before
 * and creates new ones from prefab, giving each PowerUpBtn an id, label, description, current
 * cost, level and icon. BuyUpgrade(id) checks that id's level cap and the player's gold, then
 * hands off to ProcessUpgrade or opens the gold modal. ProcessUpgrade raises the level, scales the
 * cost, deducts the old cost, notifies UpdateButton listeners, plays a sound, refreshes the gold
 * display and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PowerUpShop : MonoBehaviour {
	public GameObject prefab;
	public Transform Collection;
	/// <summary>
	/// Holds the buttons created by the last LoadItems; it is emptied and refilled on each call, so
	/// it holds only the current set.
	/// </summary>
	public List<GameObject> objs = new List<GameObject>();
	/// <summary>
	/// One icon per button, assigned in CreateItems in id order.
	/// </summary>
	public Sprite GoldIcon;
	public Sprite HeartIcon;
	public Sprite SpcIcon;
	public Sprite MagIcon;
	public Sprite ShieldIcon;
	public Sprite ItemIcon;
	public Sprite RuneIcon;

	public static PowerUpShop Instance;

    /// <summary>
    /// Raised after each purchase with (id, new cost, new level).
    /// </summary>
    public static System.Action<int,int,int> UpdateButton;
    public static System.Action CheckUpgrade;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	void OnEnable () {
        // Listeners run before LoadItems, so any InventorySystem values they change are already in
        // place when the buttons read costs and levels.
        if (CheckUpgrade != null)
        {
            CheckUpgrade();
        }
		LoadItems ();
	}

	public void LoadItems() {
	if (objs.Count > 0) { 
		for ( int i = 0; i < objs.Count;i++) {
					// Destroy is deferred to the end of the frame, so the old buttons still sit
					// under Collection while the new ones are added.
					Destroy (objs[i]);
			}
			objs.Clear();
		}
	
		CreateItems ();
	}

	void CreateItems() {
	
		// The ids 1–7 assigned here are the keys BuyUpgrade and ProcessUpgrade switch on: 1 gold,
		// 2 health, 3 special attacks, 4 magnet, 5 shield, 6 items, 7 runes.
		GameObject newobj = Instantiate (prefab);
		// SetParent keeps world placement by default, so the scale is reset to 1 and local z is
		// zeroed while local x and y stay as placed.
		newobj.transform.SetParent (Collection);
		newobj.transform.localScale = new Vector3 (1, 1, 1);
		newobj.transform.localPosition = new Vector3 (newobj.transform.localPosition.x, newobj.transform.localPosition.y, 0);
		newobj.GetComponent<PowerUpBtn> ().Init (1, "Gold", "More frequent gold appears", InventorySystem.Instance.CurrentGoldCost,InventorySystem.Instance.CurrentGoldLevel);
		newobj.GetComponent<PowerUpBtn> ().SetIcon (GoldIcon);
		objs.Add (newobj);

		GameObject newobj1 = Instantiate (prefab);
		newobj1.transform.SetParent (Collection);
		newobj1.transform.localScale = new Vector3 (1, 1, 1);
		newobj1.transform.localPosition = new Vector3 (newobj1.transform.localPosition.x, newobj1.transform.localPosition.y, 0);
		newobj1.GetComponent<PowerUpBtn> ().Init (2, "Health", "Adds extra health", InventorySystem.Instance.CurrentHealthCost,InventorySystem.Instance.CurrentHealthLevel);
		newobj1.GetComponent<PowerUpBtn> ().SetIcon (HeartIcon);
		objs.Add (newobj1);

		GameObject newobj2 = Instantiate (prefab);
		newobj2.transform.SetParent (Collection);
		newobj2.transform.localScale = new Vector3 (1, 1, 1);
		newobj2.transform.localPosition = new Vector3 (newobj2.transform.localPosition.x, newobj2.transform.localPosition.y, 0);
		newobj2.GetComponent<PowerUpBtn> ().Init (3, "Special Attacks", "Extends special attack time", InventorySystem.Instance.CurrentSoulCost,InventorySystem.Instance.CurrentSoulLevel);
		newobj2.GetComponent<PowerUpBtn> ().SetIcon (SpcIcon);
		objs.Add (newobj2);

		GameObject newobj3 = Instantiate (prefab);
		newobj3.transform.SetParent (Collection);
		newobj3.transform.localScale = new Vector3 (1, 1, 1);
		newobj3.transform.localPosition = new Vector3 (newobj3.transform.localPosition.x, newobj3.transform.localPosition.y, 0);
		newobj3.GetComponent<PowerUpBtn> ().Init (4, "Magnet Time", "Extends magnet time",InventorySystem.Instance.CurrentMagnetCost,InventorySystem.Instance.CurrentMagnetLevel);
		newobj3.GetComponent<PowerUpBtn> ().SetIcon (MagIcon);
		objs.Add (newobj3);

		GameObject newobj4 = Instantiate (prefab);
		newobj4.transform.SetParent (Collection);
		newobj4.transform.localScale = new Vector3 (1, 1, 1);
		newobj4.transform.localPosition = new Vector3 (newobj4.transform.localPosition.x, newobj4.transform.localPosition.y, 0);
		newobj4.GetComponent<PowerUpBtn> ().Init (5, "Shield", "Extends shield time", InventorySystem.Instance.CurrentGodCost,InventorySystem.Instance.CurrentGodLevel);
		newobj4.GetComponent<PowerUpBtn> ().SetIcon (ShieldIcon);
		objs.Add (newobj4);

		GameObject newobj5 = Instantiate (prefab);
		newobj5.transform.SetParent (Collection);
		newobj5.transform.localScale = new Vector3 (1, 1, 1);
		newobj5.transform.localPosition = new Vector3 (newobj5.transform.localPosition.x, newobj5.transform.localPosition.y, 0);
		newobj5.GetComponent<PowerUpBtn> ().Init (6, "Items", "More frequent items appear",InventorySystem.Instance.CurrentItemCost,InventorySystem.Instance.CurrentItemLevel);
		newobj5.GetComponent<PowerUpBtn> ().SetIcon (ItemIcon);
		objs.Add (newobj5);

		GameObject newobj6 = Instantiate (prefab);
		newobj6.transform.SetParent (Collection);
		newobj6.transform.localScale = new Vector3 (1, 1, 1);
		newobj6.transform.localPosition = new Vector3 (newobj6.transform.localPosition.x, newobj6.transform.localPosition.y, 0);
		newobj6.GetComponent<PowerUpBtn> ().Init (7, "Runes", "More frequent runes appear", InventorySystem.Instance.CurrentRuneCost,InventorySystem.Instance.CurrentRuneLevel);
		newobj6.GetComponent<PowerUpBtn> ().SetIcon (RuneIcon);
		objs.Add (newobj6);
	}

	public void BuyUpgrade (int i) {
		int gold = InventorySystem.Instance.Gold;
		bool canbuy = false;
		bool maxlevel = false;

		// Each case allows a purchase only below the cap and with gold at least the current cost;
		// for example, with a cap of 5, level 4 can still buy and reaches 5.
		switch (i) {
		case 1:
			if (InventorySystem.Instance.CurrentGoldLevel < InventorySystem.Instance.MaxGoldLevel) {
					if (gold >= InventorySystem.Instance.CurrentGoldCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		case 2:
			if (InventorySystem.Instance.CurrentHealthLevel < InventorySystem.Instance.MaxHealthLevel) {
					if (gold >= InventorySystem.Instance.CurrentHealthCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		case 3:
			if (InventorySystem.Instance.CurrentSoulLevel < InventorySystem.Instance.MaxSoulLevel) {
					if (gold >= InventorySystem.Instance.CurrentSoulCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		case 4:
			if (InventorySystem.Instance.CurrentMagnetLevel < InventorySystem.Instance.MaxMagnetLevel ) {
					if (gold >= InventorySystem.Instance.CurrentMagnetCost) {
							canbuy = true;
				}
			}
			break;
		case 5:
			if (InventorySystem.Instance.CurrentGodLevel < InventorySystem.Instance.MaxGodLevel) {
					if (gold >= InventorySystem.Instance.CurrentGodCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		case 6:
			if (InventorySystem.Instance.CurrentItemLevel < InventorySystem.Instance.MaxItemLevel) {
					if (gold >= InventorySystem.Instance.CurrentItemCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		case 7:
			if (InventorySystem.Instance.CurrentRuneLevel < InventorySystem.Instance.MaxRuneLevel) {
					if (gold >= InventorySystem.Instance.CurrentRuneCost) {
							canbuy = true;
				}
			} else {
				maxlevel = true;
			}
			break;
		}

		// canbuy stays false when gold is short, when the level is capped or when the id is
		// outside 1–7, and each of these opens the gold modal.
		if (canbuy) {
			ProcessUpgrade (i);
		} else {
			NoGold();
		}
	}

	public void ProcessUpgrade(int i) {
		int curcost = 0;
		float curcostflo = 0;
		int newcost = 0;
        // Read before the switch; the deduction below takes from this value the cost as it was
        // before the increase.
        int gold = InventorySystem.Instance.Gold;
        int curval = 0;

		switch (i) { 
				case 1:
			curcost = InventorySystem.Instance.CurrentGoldCost;
			// The next price is the current cost times the increment factor, rounded: 100 × 1.5 =
			// 150. Mathf.RoundToInt rounds halves to even, so 101 × 1.5 = 151.5 gives 152 and 99 ×
			// 1.5 = 148.5 gives 148.
			curcostflo = (float)curcost * InventorySystem.Instance.CostGoldInc;
			newcost = Mathf.RoundToInt(curcostflo);
			// The level rises before curval is read, so UpdateButton receives the new level.
			InventorySystem.Instance.CurrentGoldLevel += 1;
			curval = InventorySystem.Instance.CurrentGoldLevel;
			InventorySystem.Instance.CurrentGoldCost = newcost;

						break;
				case 2:
			curcost = InventorySystem.Instance.CurrentHealthCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostHealthInc;
			newcost = Mathf.RoundToInt(curcostflo);
			InventorySystem.Instance.CurrentHealthLevel += 1;
			curval = InventorySystem.Instance.CurrentHealthLevel;
			InventorySystem.Instance.CurrentHealthCost = newcost;
                // Hearts are rebuilt after the health level rises, so they reflect the new level.
                HealthContainer.Instance.InitHearts();
                break;
				case 3:
			curcost = InventorySystem.Instance.CurrentSoulCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostSoulInc;
			newcost = Mathf.RoundToInt(curcostflo);
			InventorySystem.Instance.CurrentSoulLevel += 1;
			curval = InventorySystem.Instance.CurrentSoulLevel;
			InventorySystem.Instance.CurrentSoulCost = newcost;
						break;
				case 4:
			curcost = InventorySystem.Instance.CurrentMagnetCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostMagnetInc;
			newcost = Mathf.RoundToInt (curcostflo);
			InventorySystem.Instance.CurrentMagnetLevel += 1;
			curval = InventorySystem.Instance.CurrentMagnetLevel;
			InventorySystem.Instance.CurrentMagnetCost = newcost;
						break;
				case 5:
			curcost = InventorySystem.Instance.CurrentGodCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostGodInc;
			newcost = Mathf.RoundToInt (curcostflo);
			InventorySystem.Instance.CurrentGodLevel += 1;
			curval = InventorySystem.Instance.CurrentGodLevel;
			InventorySystem.Instance.CurrentGodCost = newcost;
						break;
				case 6:
			curcost = InventorySystem.Instance.CurrentItemCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostItemInc;
			newcost = Mathf.RoundToInt (curcostflo);
			InventorySystem.Instance.CurrentItemLevel +=  1;
			curval = InventorySystem.Instance.CurrentItemLevel;
			InventorySystem.Instance.CurrentItemCost = newcost;
						break;
				case 7:
			curcost = InventorySystem.Instance.CurrentRuneCost;
			curcostflo = (float)curcost * InventorySystem.Instance.CostRuneInc;
			newcost = Mathf.RoundToInt (curcostflo);
			InventorySystem.Instance.CurrentRuneLevel += 1;
			curval = InventorySystem.Instance.CurrentRuneLevel;
			InventorySystem.Instance.CurrentRuneCost = newcost;
						break;
				// BuyUpgrade only reaches here with ids 1–7. Any other id leaves curcost at 0, so
				// no gold is taken, yet listeners still get cost 0 and level 0 and the save still
				// runs.
				default:

						break;
				}
		// Charges the price before the increase; for example, 500 gold buying at 100 leaves 400.
		// When reached through BuyUpgrade, its gold check keeps this at zero or above.
		InventorySystem.Instance.Gold = gold - curcost;

        if (UpdateButton != null)
        {
            // Listeners receive the id with the price for the next level and the level just
            // reached.
            UpdateButton(i, newcost, curval);
        }

        EventManager.Audio_PlayClip(4, AudioManager.AudioType.fx,1.0f);

        // Pushes the new total to every enabled gold label through MainGoldUpdate's delegate.
        MainGoldUpdate.UpdateGold(InventorySystem.Instance.Gold);

		// Called after every InventorySystem change, so a save made here sees the new level, cost
		// and gold.
		DataManager.Instance.SaveData (2);

        // Needs an active object named Prisalia with a PlayMakerFSM. Find skips inactive objects,
        // and a null result makes GetComponent throw.
        GameObject.Find("Prisalia").GetComponent<PlayMakerFSM>().SendEvent("BACKTOIDLE");
		}

		void NoGold () {
			GoldModal.Instance.ShowModal(true);
		}
}
