/*
 * Drives the shop screen's three tabs and its seven upgrade purchases. SetGroup shows one tab's
 * objects after DisableAll hides every tab and clears the description text, and ShowDesc fills
 * that text for an upgrade. BuyUpgrade checks level and gold on InventorySystem.Instance.
 * ProcessUpgrade then raises the level, multiplies the cost, charges the gold, refreshes the shop
 * button and saves. The numbers 1 to 7 refer to the same slot in ShowDesc, BuyUpgrade and
 * ProcessUpgrade: gold, health, soul, magnet, god, item and rune.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine.UI;

public class ItemTabGroups : MonoBehaviour {


	public List<GameObject> CharGroup;
	public List<GameObject> UpgradeGroup;
	public List<GameObject> GoldGroup;
	public Text DescText;
	public ScrollRect Scroller;

	public string GoldDesc;
	public string HealthDesc;
	public string SpecialDesc;
	public string MagnetDesc;
	public string ShieldDesc;
	public string ItemsDesc;
	public string RunesGroup;
	/// <summary>
	/// Set in Awake with no check, so the last ItemTabGroups to wake becomes the shared instance.
	/// </summary>
	public static ItemTabGroups Instance;
	// Use this for initialization
	void Start () {

		// Opens on the character tab; because SetGroup calls DisableAll first, the other two tabs
		// start hidden.
		SetGroup(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		Instance = this;
	}
	
	public void DisableAll()
	{
		for(int x = 0; x < CharGroup.Count; x++)
		{
			CharGroup[x].SetActive(false);
		}
		for(int x = 0; x < UpgradeGroup.Count; x++)
		{
			UpgradeGroup[x].SetActive(false);
		}
		for(int x = 0; x < GoldGroup.Count; x++)
		{
			GoldGroup[x].SetActive(false);
		}

		//clear desc
		DescText.text = string.Empty;
		// Alpha 0 hides the text without disabling it. ShowDesc and BuyUpgrade make it visible
		// again by setting an opaque colour.
		DescText.color = new Color(1,1,1,0);
		//clear scroll position
		Scroller.normalizedPosition = new Vector2(.5f,1);
	}
	
	/// <summary>
	/// 0 shows CharGroup, 1 shows UpgradeGroup and 2 shows GoldGroup. Any other value leaves all
	/// three hidden because DisableAll has already run.
	/// </summary>
	public void SetGroup(int group)
	{	
		DisableAll();
		switch(group)
		{
		case 0:
			for(int x = 0; x < CharGroup.Count; x++)
			{
				CharGroup[x].SetActive(true);
			}
			break;
		case 1:
			for(int x = 0; x < UpgradeGroup.Count; x++)
			{
				UpgradeGroup[x].SetActive(true);
			}
			break;
		case 2:
			for(int x = 0; x < GoldGroup.Count; x++)
			{
				GoldGroup[x].SetActive(true);
			}
			break;
		}
	}
	
	/// <summary>
	/// Values outside 1 to 7 leave both the text and its colour unchanged, so a description hidden
	/// by DisableAll stays hidden.
	/// </summary>
	public void ShowDesc(int i)
	{
		bool show = false;
		switch(i)
		{
		case 1:
			DescText.text = GoldDesc;
			show = true;
			break;
		case 2:
			DescText.text = HealthDesc;
			show = true;
			break;
		case 3:
			DescText.text = SpecialDesc;
			show = true;
			break;
		case 4:
			DescText.text = MagnetDesc;
			show = true;
			break;
		case 5:
			DescText.text = ShieldDesc;
			show = true;
			break;
		case 6:
			DescText.text = ItemsDesc;
			show = true;
			break;
		case 7:
			DescText.text = RunesGroup;
			show = true;
			break;
		}
		
		if(show) DescText.color = new Color(1,1,1,1);
	}

	/// <summary>
	/// Sold out takes precedence over price: at the maximum level the message says no upgrades
	/// remain even if the player could pay. Below the maximum, CanPay is set only when Gold covers
	/// the current cost. Any i outside 1 to 7 leaves both flags false and shows Not Enough Gold.
	/// </summary>
	public void BuyUpgrade( int i)
	{
		int CurrentGold =  InventorySystem.Instance.Gold;
		bool CanPay = false;
		bool SoldOut = false;
		
		switch(i)
		{	
		case 1: //gold pennies
			if(InventorySystem.Instance.CurrentGoldLevel < InventorySystem.Instance.MaxGoldLevel)
			{	
				if(CurrentGold >= InventorySystem.Instance.CurrentGoldCost)
					CanPay = true;
			}	
			else SoldOut = true;
			break;
		case 2: //health hearts
			if(InventorySystem.Instance.CurrentHealthLevel < InventorySystem.Instance.MaxHealthLevel)
			{		
				if(CurrentGold >= InventorySystem.Instance.CurrentHealthCost)
					CanPay = true;
			}
			else SoldOut = true;
			break;
			
		case 3: //special time skulls
			if(InventorySystem.Instance.CurrentSoulLevel < InventorySystem.Instance.MaxSoulLevel)
			{
				if(CurrentGold >= InventorySystem.Instance.CurrentSoulCost)
					CanPay = true;
			}
			else SoldOut = true;
			break;
			
		case 4: //magnet time
			if(InventorySystem.Instance.CurrentMagnetLevel < InventorySystem.Instance.MaxMagnetLevel )
			{
				if(CurrentGold >= InventorySystem.Instance.CurrentMagnetCost)
					CanPay = true;
			}
			else SoldOut = true;
			break;
			
		case 5: //special radiation
			if(InventorySystem.Instance.CurrentGodLevel < InventorySystem.Instance.MaxGodLevel)
			{	
				if(CurrentGold >= InventorySystem.Instance.CurrentGodCost) 
					CanPay = true;
			}
			else SoldOut = true;
			break;
			
		case 6://item chance
			if(InventorySystem.Instance.CurrentItemLevel < InventorySystem.Instance.MaxItemLevel)
			{	
				if(CurrentGold	>= InventorySystem.Instance.CurrentItemCost)
					CanPay = true;
			}
			else SoldOut = true;
			break;
		case 7://rune chance
			if(InventorySystem.Instance.CurrentRuneLevel < InventorySystem.Instance.MaxRuneLevel)
			{	
				if(CurrentGold	>= InventorySystem.Instance.CurrentRuneCost)
					CanPay = true;
			}
			else SoldOut = true;	
			break;
		}
			
		if(SoldOut)
		{
			//no upgrades
			DescText.text = "No upgrades available";
			DescText.color = Color.white;
		}
		else if(CanPay)
		{
			ProcessUpgrade(i);
		}
		else
		{
			NoGold();
		}
	}
	
	/// <summary>
	/// Expects the checks in BuyUpgrade to have passed, because it does not test level or gold
	/// itself. For i outside 1 to 7, Cost stays 0, so gold is unchanged, but UpdateButton and
	/// SaveData still run.
	/// </summary>
	public void ProcessUpgrade(int i)
	{
		//buy upgrade
		
		int Cost = 0;
		float Calc = 0;
		int FinalCost = 0;
		// This is the gold read before any change; the charge after the switch subtracts from it, so
		// it must not be re-read after the switch.
		int CurrentGold =  InventorySystem.Instance.Gold;
		
		switch(i)
		{
		case 1: //gold pennies
			Cost = InventorySystem.Instance.CurrentGoldCost;
			// Worked example: a CurrentGoldCost of 100 and a CostGoldInc of 1.5 give a next cost
			// of 150. With 300 gold, the player is left with 200 after the charge below.
			Calc = Cost * InventorySystem.Instance.CostGoldInc;
			// Mathf.RoundToInt rounds to the nearest integer, so a product of 137.4 becomes 137.
			FinalCost =	Mathf.RoundToInt(Calc);
			
			InventorySystem.Instance.CurrentGoldLevel++; //update current level
			InventorySystem.Instance.CurrentGoldCost = FinalCost;//update new cost
			break;
			
		case 2: //health hearts
			
			Cost = InventorySystem.Instance.CurrentHealthCost;
			Calc = Cost * InventorySystem.Instance.CostHealthInc;
			FinalCost =	Mathf.RoundToInt(Calc);		
			
			InventorySystem.Instance.CurrentHealthLevel++; //update current level
			InventorySystem.Instance.CurrentHealthCost = FinalCost;//update new cost

			break;
			
		case 3: //special time skulls
			Cost = InventorySystem.Instance.CurrentSoulCost;
			Calc = Cost * InventorySystem.Instance.CostSoulInc;
			FinalCost =	Mathf.RoundToInt(Calc);

			InventorySystem.Instance.CurrentSoulLevel++; //update current level
			InventorySystem.Instance.CurrentSoulCost = FinalCost;//update new cost

			break;
		case 4: //magnet time
			Cost = InventorySystem.Instance.CurrentMagnetCost;
			Calc = Cost * InventorySystem.Instance.CostMagnetInc;
			FinalCost =	Mathf.RoundToInt(Calc);

			InventorySystem.Instance.CurrentMagnetLevel++; //update current level
			InventorySystem.Instance.CurrentMagnetCost = FinalCost;//update new cost

			break;
		case 5: //special radiation
			Cost = InventorySystem.Instance.CurrentGodCost;
			Calc = Cost * InventorySystem.Instance.CostGodInc;
			FinalCost =	Mathf.RoundToInt(Calc);

			InventorySystem.Instance.CurrentGodLevel++; //update current level
			InventorySystem.Instance.CurrentGodCost = FinalCost;//update new cost

			break;
		case 6://item chance
			Cost = InventorySystem.Instance.CurrentItemCost;
			Calc = Cost * InventorySystem.Instance.CostItemInc;
			FinalCost =	Mathf.RoundToInt(Calc);

			InventorySystem.Instance.CurrentItemLevel++; //update current level
			InventorySystem.Instance.CurrentItemCost = FinalCost;//update new cost

			break;
		case 7://rune chance
			Cost = InventorySystem.Instance.CurrentRuneCost;
			Calc = Cost * InventorySystem.Instance.CostRuneInc;
			FinalCost =	Mathf.RoundToInt(Calc);

			InventorySystem.Instance.CurrentRuneLevel++; //update current level
			InventorySystem.Instance.CurrentRuneCost = FinalCost;//update new cost
			break;
		}
		
		// Charges the cost read before the switch, not the new FinalCost.
		InventorySystem.Instance.Gold = CurrentGold - Cost; //remove gold from total

		// Called only after the level, cost and gold fields are updated.
		ShopScripts.Instance.UpdateButton(i);

		DataManager.Instance.SaveData(2);
	}
	
	private void NoGold()
	{
		DescText.text = "Not Enough Gold";
		DescText.color = Color.yellow;
	}
}
