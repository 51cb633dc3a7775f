/*
 * Fills one shop entry from an InventoryItem and turns on the one button that fits it: equipped,
 * equip, buy or get more gold. SetGold must be called before InitItem because the affordability
 * check compares GoldCost with GoldCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleItemDisplay : MonoBehaviour 
{
	public int ItemID;
	public Text ObjectName;
	public Text ObjectDesc;
	public Text ObjectCost;
	public int GoldCount;

	public bool isReal;

	public GameObject BuyButton;
	public GameObject EquippedButton;
	public GameObject EquipButton;

	public GameObject GoldButton;

	public InventoryManager IManager;

	void Start () 
	{
	}

	public void SetGold(int count)
	{
		GoldCount = count;
	}

	public void SetData(int id)
	{
		InventoryItem item = IManager.ReturnItem(id);

		InitItem(item);
	}

	public void InitItem(InventoryItem item)
	{
		ItemID = item.ID;
		ObjectName.text = item.ItemName;
		ObjectDesc.text = item.BuffDesc;
		// The checks run in order: equipped shows "---", owned shows "Owned", a real-money item
		// shows "$" plus RealCost, and anything else shows GoldCost.
		ObjectCost.text = (item.Equipped) ? "---" : (item.Owned) ? "Owned" : (item.IsReal) ? "$" + item.RealCost.ToString() : item.GoldCost.ToString();

		isReal = item.IsReal;

		// The method only switches buttons on, so it relies on them starting hidden. An unowned
		// gold item costing 250 shows Buy when GoldCount is 300, and the gold button when it is
		// 200.
		if (item.Owned == false)
		{
			//show buy button
			if (isReal)
			{
				BuyButton.SetActive(true);
			}
			else if (item.GoldCost <= GoldCount)
			{
				BuyButton.SetActive(true);
			}
			else
			{
				GoldButton.SetActive(true);
			}
		}
		else
		{
			if (item.Equipped)
			{
				EquippedButton.SetActive(true);
			}
			else
			{
				EquipButton.SetActive(true);
			}
		}
	}
}
