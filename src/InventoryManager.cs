/*
 * Holds the shop's item list and answers queries on it by ID, by type and by the owned or equipped
 * flags. PopulateList rebuilds one ItemButton per item under ListObject. Clicks come back through
 * the static ItemButton.ItemClick event, which showSingleItem turns into PlayMaker FSM variables
 * and a "RUNSWITCH" event. That handler relies on the FSM cached in Start, and the subscription
 * lasts only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour {

	public List<InventoryItem> ItemList;
	public Transform ListObject;
	public GameObject ItemButtonObject;
	public int GoldCount;
	public InventorySystem inv;


	PlayMakerFSM pm;

	// Use this for initialization
	void Start () {
		pm = GetComponent<PlayMakerFSM>();
		LoadFromData();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		ItemButton.ItemClick += showSingleItem;
	}

	void OnDisable()
	{
		ItemButton.ItemClick -= showSingleItem;
	}


	void LoadFromData()
	{
		var saved = false;
		//check for saved data
		if(saved)
		{
			//load saved data
		}
		else
		{
			//load new defaults
			LoadDefaults();
		}


	}

	//defaults loaded in inventory system
	void LoadDefaults()
	{
		// LoadFromData reaches this with saved false, so starting gold is set to 90000.
		GoldCount = 90000;
	}


	public List<InventoryItem> ReturnOwnedItems()
	{
		var retlist = ItemList.FindAll(x => x.Owned == true);

		return retlist;
	}

	public List<InventoryItem> ReturnEquipedItems()
	{
		var retlist = ItemList.FindAll(x => x.Equipped == true);
		
		return retlist;
	}

	public InventoryItem ReturnEquipedItem(int typeid)
	{
		// Returns the first equipped item of the type, or null if there is none.
		var ret = ItemList.Find(x => x.Equipped == true && x.ItemTypeID == typeid);

		return ret;
	}

	public void UpdateItem(InventoryItem item)
	{

		// FindIndex gives -1 when no item has this ID, and the indexer then throws
		// ArgumentOutOfRangeException.
		var ind = ItemList.FindIndex(x => x.ID == item.ID);

		ItemList[ind] = item;

	}

	public void UnEquipByType(int typeid)
	{
		// Clears every item of this type.
		ItemList.FindAll(x => x.ItemTypeID == typeid).ForEach(x => x.Equipped = false);
	}

	public void SaveList()
	{

	}


	public InventoryItem ReturnItem(int id)
	{
		var ret = ItemList.Find(x => x.ID == id);

		return ret;
	}


	public void PopulateList()
	{
		//destroy current items
		foreach(Transform child in ListObject)
		{
			// Destroy takes effect at the end of the frame, so the old buttons are still under
			// ListObject while the new ones are added.
			Destroy(child.gameObject);
		}

		//now make new items
		for(int i = 0; i < ItemList.Count; i++)
		{
			var g = Instantiate(ItemButtonObject);
			g.GetComponent<ItemButton>().InitButton(ItemList[i]);
			g.transform.SetParent(ListObject);
			g.SetActive(true);
			// SetParent keeps world scale by default, so the scale is reset to 1 under the list.
			g.transform.localScale = new Vector3(1,1,1);

				}

	}

	/// <summary>
	/// Writes the item ID and requested screen into this FSM's variables and the global
	/// SelectedItem before sending RUNSWITCH, so the FSM reads the new values when it switches.
	/// </summary>
	void showSingleItem(int ScreenID, int ItemID)
	{


		var selitem = pm.FsmVariables.GetFsmInt("SelectedItemID");
		var statekey = pm.FsmVariables.GetFsmInt("RequestedState");
        
		selitem.Value = ItemID;
        
        statekey.Value = ScreenID;
        
		//inform global manager
		PlayMakerGlobals.Instance.Variables.GetFsmInt("SelectedItem").Value = ItemID;
        
		GetComponent<PlayMakerFSM>().SendEvent("RUNSWITCH");
	}

}
