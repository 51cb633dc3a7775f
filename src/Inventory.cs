/*
 * Plain serializable snapshot of the player's inventory state, used as the save-game form of
 * InventorySystem. The copy constructor reads an InventorySystem field by field, and
 * InventorySystem.InitInventory copies the same fields back, so the two classes must keep matching
 * members. Value fields are copied, but AllArmors and ArmorSets are reference types, so they end
 * up shared with the source object rather than duplicated.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Inventory  {

	//Misc Resources
	public int Gold;
	public int Wings;

	//Armor Properties
	public int EquippedArmor;
	public int EquippedPet;

	//Armors
	public Armors[] AllArmors;

	//ID Hashtables
	public Hashtable ArmorSets;
	public Hashtable PetSets;


	//Health Upgrades
	public int CurrentHealthLevel;
	public int MaxHealthLevel;
	public int StartingHealthCost;
	public int CurrentHealthCost;
	/// <summary>
	/// ItemTabGroups.ProcessUpgrade multiplies the current health cost by this factor after each
	/// purchase and rounds to the nearest integer. The Gold, Soul, Magnet, God, Rune and Item
	/// groups below use their Cost...Inc fields the same way.
	/// </summary>
	public float CostHealthInc;

	//Gold Upgrades
	public int CurrentGoldLevel;
	public int MaxGoldLevel;
	public int StartingGoldCost;
	public int CurrentGoldCost;
	public float CostGoldInc;
	public float GoldMultiplier;

	//Rage Upgrades
	public int CurrentSoulLevel;
	public int MaxSoulLevel;
	public int StartingSoulCost;
	public int CurrentSoulCost;
	public float CostSoulInc;
	public float SoulMultiplier;

	//Litefoot Upgrades
	public int CurrentMagnetLevel;
	public int MaxMagnetLevel;
	public int CurrentMagnetCost;
	public float CostMagnetInc;
	public float MagnetTime;

	//Rampage Upgrades
	public int CurrentGodLevel;
	public int MaxGodLevel;
	public int CurrentGodCost;
	public float CostGodInc;
	public float GodTime;

	//Rune Upgrades
	public int CurrentRuneLevel;
	public int MaxRuneLevel;
	public int CurrentRuneCost;
	public float CostRuneInc;
	public int RuneChance;

	//Item Upgrades
	public int CurrentItemLevel;
	public int MaxItemLevel;
	public int CurrentItemCost;
	public float CostItemInc;
	public int ItemChance;
	/// <summary>
	/// Leaves every number at zero and AllArmors null, and creates only the two empty hashtables.
	/// </summary>
	public Inventory()
	{
		//ID Hashtables
		ArmorSets = new Hashtable();
		PetSets = new Hashtable();
	}

	public Inventory(InventorySystem items)
	{
		//Misc Resources
		Gold = items.Gold;
		Wings = items.Wings;


		EquippedPet = items.EquippedPet;
		EquippedArmor = items.EquippedArmor;
		// Array assignment copies the reference, so this snapshot and the InventorySystem share
		// the same Armors objects until one side is reassigned.
		AllArmors = items.AllArmors;
		
		//ID Hashtables
		ArmorSets = items.ArmorSets;
		
		//Health Upgrades
		CurrentHealthLevel = items.CurrentHealthLevel;
		MaxHealthLevel = items.MaxHealthLevel;
		StartingHealthCost = items.StartingHealthCost;
		CurrentHealthCost = items.CurrentHealthCost;
		CostHealthInc = items.CostHealthInc;
		
		//Gold Upgrades
		CurrentGoldLevel = items.CurrentGoldLevel;
		MaxGoldLevel = items.MaxGoldLevel;
		StartingGoldCost = items.StartingGoldCost;
		CurrentGoldCost = items.CurrentGoldCost;
		CostGoldInc = items.CostGoldInc;
		GoldMultiplier = items.GoldMultiplier;

		//Rage Upgrades
		CurrentSoulLevel = items.CurrentSoulLevel;
		MaxSoulLevel = items.MaxSoulLevel;
		StartingSoulCost = items.StartingSoulCost;
		CurrentSoulCost = items.CurrentSoulCost;
		CostSoulInc = items.CostSoulInc;
		// The source field is spelled SoulMuliplier, and this class names it SoulMultiplier;
		// InitInventory maps it back the other way.
		SoulMultiplier = items.SoulMuliplier;


		//Litefoot Upgrades
		CurrentMagnetLevel = items.CurrentMagnetLevel;
		MaxMagnetLevel = items.MaxMagnetLevel;
		CurrentMagnetCost = items.CurrentMagnetCost;
		CostMagnetInc = items.CostMagnetInc;
		MagnetTime = items.MagnetTime;
	
		//Rampage Upgrades
		CurrentGodLevel = items.CurrentGodLevel;
		MaxGodLevel = items.MaxGodLevel;
		CurrentGodCost = items.CurrentGodCost;
		CostGodInc = items.CostGodInc;
		GodTime = items.GodTime;
		
		//Rune Upgrades
		CurrentRuneLevel = items.CurrentRuneLevel;
		MaxRuneLevel = items.MaxRuneLevel;
		CurrentRuneCost = items.CurrentRuneCost;
		CostRuneInc = items.CostRuneInc;
		RuneChance = items.RuneChance;
		
		//Item Upgrades
		CurrentItemLevel = items.CurrentItemLevel;
		MaxItemLevel = items.MaxItemLevel;
		CurrentItemCost = items.CurrentItemCost;
		CostItemInc = items.CostItemInc;
		ItemChance = items.ItemChance;
	}



}
