/*
 * Shop list button that shows one InventoryItem's name, description, ownership markers and price.
 * On click it raises the static ItemClick with its screen and item IDs. An equipped item also
 * pushes its stats into PlayMaker globals.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class ItemButton : MonoBehaviour {

	public int ItemID;
	public int ScreenID;
	public GameObject OwnedObject;
	public GameObject EquippedObject;
	public Text ObjectName;
	public Text ObjectDesc;
	public Text ObjectCost;

	public static System.Action<int,int> ItemClick;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitButton(InventoryItem item)
	{
		ItemID = item.ID;
		ScreenID = item.ScreenID;
		
		if(item.Owned)
		{
			OwnedObject.SetActive(true);
		}

		
		if(item.Equipped)
		{
			EquippedObject.SetActive(true);
		}

		ObjectName.text = item.ItemName;
		ObjectDesc.text = item.BuffDesc;
		// Status wins over price: Equipped first, then Owned, then a dollar price for real-money
		// items, and otherwise the gold cost.
		ObjectCost.text = (item.Equipped)?"Equipped":(item.Owned)?"Owned":(item.IsReal)?"$" + item.RealCost.ToString():item.GoldCost.ToString() ;

		if(item.Equipped)
		{
			switch(item.ItemTypeID)
			{
				case 0:
					PlayMakerGlobals.Instance.Variables.GetFsmInt("EquippedItem").Value = item.ID;
					PlayMakerGlobals.Instance.Variables.GetFsmFloat("multiplier").Value = item.GoldAugment;
					break;
				case 1:
					PlayMakerGlobals.Instance.Variables.GetFsmInt("EquippedArmor").Value = item.ID;
					PlayMakerGlobals.Instance.Variables.GetFsmInt("HealthMod").Value = item.HealthAugment;
					// Base health of 3 plus the armor's bonus, so a HealthAugment of 2 sets hp to
					// 5.
					PlayMakerGlobals.Instance.Variables.GetFsmInt("hp").Value = 3 + item.HealthAugment;
					break;

			}
		}
	}


	public void ClickButton()
	{
		// Throws NullReferenceException if no handler is attached to ItemClick.
		ItemClick(ScreenID, ItemID);
	}
}
