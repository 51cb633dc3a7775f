/*
 * Completes a purchase for the item selected in PlayMaker. It deducts the gold cost from the
 * global GoldCount, unequips others of the same type, shows the item, and stores it back as owned
 * and equipped.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class ItemRecieved : MonoBehaviour {
	
	public int ItemID;
	public Text ObjectName;
	public Text ObjectDesc;
	public int GoldCount;
	public InventoryManager IManager;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void SetData()
	{
		int Item = PlayMakerGlobals.Instance.Variables.GetFsmInt("SelectedItem").Value;
		
		InventoryItem itemdata = IManager.ReturnItem(Item);

		InitItem(itemdata);
		
	}
	
	
	public void InitItem(InventoryItem item)
	{
		// Real-money items skip this, so only gold purchases reduce GoldCount.
		if(!item.IsReal)
		{
			GoldCount = PlayMakerGlobals.Instance.Variables.GetFsmInt("GoldCount").Value;
			int Remaing = GoldCount - item.GoldCost;	
			PlayMakerGlobals.Instance.Variables.GetFsmInt("GoldCount").Value = Remaing;

		}

		// Called before this item is marked equipped and passed to UpdateItem.
		IManager.UnEquipByType(item.ItemTypeID);
		ItemID = item.ID;
		ObjectName.text = item.ItemName;
		ObjectDesc.text = item.BuffDesc;
		
		item.Equipped = true;
		item.Owned = true;
		IManager.UpdateItem(item);
		
	}
}
