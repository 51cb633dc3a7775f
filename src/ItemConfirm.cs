using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class ItemConfirm : MonoBehaviour {

	public int ItemID;
	public Text ObjectName;
	public Text ObjectDesc;
	public Text ObjectCost;
	public int GoldCount;
	public bool isReal;
	public InventoryManager IManager;
	
	PlayMakerFSM pm;
	// Use this for initialization
	void Start () {
		pm = this.GetComponent<PlayMakerFSM>();
		GoldCount = PlayMakerGlobals.Instance.Variables.GetFsmInt("GoldCount").Value;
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
		ItemID = item.ID;
		ObjectName.text = item.ItemName;
		ObjectDesc.text = item.BuffDesc;
		ObjectCost.text = (item.IsReal)?"Cost: $" + item.RealCost.ToString():"Cost: " + item.GoldCost.ToString();
		isReal = item.IsReal;
		if(!isReal)
		{
			// The result may be negative when the player cannot afford the item; it is only shown,
			// not checked. The gold is read now, so a change since Start counts.
			GoldCount = PlayMakerGlobals.Instance.Variables.GetFsmInt("GoldCount").Value;
			int Remaing = GoldCount - item.GoldCost;	
			pm.FsmVariables.GetFsmInt("RemainingGold").Value = Remaing;
			pm.SendEvent ("UpdateLabel");
		}
	}

}
