/*
 * Runtime owner of the player's gold, wings, armors and upgrade levels, shared with other scripts
 * through the static Instance. The shop reads and writes its fields directly, and PurchaseArmor
 * spends gold on armors found through the ArmorSets ID-to-index table. The read-only properties
 * report whether anything is affordable. For saving, ReturnInventory wraps the current values in
 * an Inventory, and InitInventory restores them from one and rebuilds ArmorSets. Unity runs Awake
 * before Start, so Instance is set before this object's Start.
 */
using UnityEngine;
using System.Collections;

public class InventorySystem : MonoBehaviour {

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
	public float SoulMuliplier;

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


	public static InventorySystem Instance;
	/// <summary>
	/// When false, Awake leaves Instance untouched, so this component does not become the shared
	/// instance.
	/// </summary>
	public bool SetStatic = true;
	// Use this for initialization
	void Start () {

		//ID Hashtables
		PetSets = new Hashtable();
		// A load may fill ArmorSets before Start runs; that table is kept.
		if(ArmorSets == null) ArmorSets = new Hashtable();




	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		if(SetStatic) Instance = this;
	}

	/// <summary>
	/// True when at least one of the seven upgrades costs no more than Gold and has a level below
	/// the literal 5; the Max...Level fields are not read here. Example: Gold 120, CurrentRuneCost
	/// 100 and CurrentRuneLevel 2 give true even if every other upgrade is too expensive.
	/// </summary>
	public bool UpgradeAvailable
	{
		get
		{
			bool upgradeable = false;
			//gold
			if(CurrentGoldCost <= Gold && CurrentGoldLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentHealthCost <= Gold && CurrentHealthLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentSoulCost <= Gold && CurrentSoulLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentMagnetCost <= Gold && CurrentMagnetLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentGodCost <= Gold && CurrentGodLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentItemCost <= Gold && CurrentItemLevel < 5)
			{
				upgradeable = true;
			}
			if(CurrentRuneCost <= Gold && CurrentRuneLevel < 5)
			{
				upgradeable = true;
			}

			return upgradeable;
		}
	}

	public bool ArmorAvailable
	{
		get
		{
			bool ArmorAvail = false;
			// The loop starts at index 1, so the armor at index 0 is never considered, and it
			// stops at the first unowned armor whose Cost is within Gold. AllArmors must be
			// non-null.
			for(int x = 1; x < AllArmors.Length;x++)
			{
				if(AllArmors[x].Cost <= Gold && !AllArmors[x].Owned)
				{
					ArmorAvail = true;
				}

				if(ArmorAvail) break;
			}

			return ArmorAvail;
		}
	}

	public float AdjustedSpecialTime
	{
		get
		{
			int BaseSoulThreshold = 4;
			
			// Adds the level to 4 before scaling: level 0 gives 1.0, level 2 gives (2 + 4) * 0.25
			// = 1.5, and level 5 gives 2.25.
			float SoulDuration = ((float) CurrentSoulLevel + BaseSoulThreshold) * 0.25f;//(Soul.Level * .25) + 1)
		
			return SoulDuration;
		}
	}

	/// <summary>
	/// No bounds are applied, so subtracting more than the balance leaves Gold negative.
	/// </summary>
	public void AdjustGold(int amount, bool add)
	{
		if(add)
		{
			Gold += amount;
		}
		else
		{
			Gold -= amount;
		}
	}

	public void AdjustWings(int amount, bool add)
	{
		if(add)
		{
			Wings += amount;
		}
		else
		{
			Wings -= amount;
		}
	}

	/// <summary>
	/// id is an armor ID, not an array index, and ArmorSets translates it. Nothing happens if the
	/// armor is already owned or Gold is below its Cost. Equipping sets EquippedArmor but does not
	/// clear Equipped on any other armor.
	/// </summary>
	public void PurchaseArmor(int id, bool equip)
	{
		// An ID missing from ArmorSets yields null from the Hashtable, and unboxing that null to
		// int throws NullReferenceException.
		Armors equipment = AllArmors[(int)ArmorSets[id]];
		
		if(!equipment.Owned && Gold >= equipment.Cost)
		{
			equipment.Owned = true;
			equipment.Equipped = equip;

			AllArmors[(int)ArmorSets[id]] = equipment;
			
			if(equip)
			{
				EquippedArmor = id;
			}
			
			Gold = Gold - equipment.Cost;
			
		}
	}

	/////SAVE GAME
	
	public Inventory ReturnInventory()
	{
		Inventory Inv = new Inventory(this);
	
		return Inv;
	}
	
	
	/// <summary>
	/// When firstload is true, nothing is copied and the current values stay. Otherwise the fields
	/// are overwritten in the same order the Inventory copy constructor reads them. ArmorSets is
	/// rebuilt at the end because it depends on the newly assigned AllArmors.
	/// </summary>
	public void InitInventory(Inventory items, bool firstload)
	{
		if(firstload)
		{

		}
		else
		{
		//Misc Resources
		Gold = items.Gold;
		Wings = items.Wings;


		EquippedPet = items.EquippedPet;
		EquippedArmor = items.EquippedArmor;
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
		SoulMuliplier = items.SoulMultiplier;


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
			// Rebuilds the ID to index map from the loaded armors. Add throws on duplicate IDs; the
			// loaded table is cleared first, as it comes back holding the saved IDs.
			ArmorSets.Clear();
			for(int x = 0; x < AllArmors.Length; x++)
			{
				ArmorSets.Add(AllArmors[x].ID,x);
			}
		}
	}
}
