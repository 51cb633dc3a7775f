/*
 * Holds the loot catalog in a Hashtable keyed by ID. InitTable builds it from ItemNames, matching
 * sprites by name and taking text from ItemInfo. LoadTable rebuilds it from a saved
 * LootCollection, and ReturnCollection packs it back out. ReturnNewItem picks a random unowned
 * item, and GotLoot records a pickup with ActiveRunData and marks the item owned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class LootItem
{
	public int ID;
	public Sprite sprite;
	public string Name;
	public string Description;
	public bool Owned;
	public int Reward = 50;
	public string spritename;

	/// <summary>
	/// Returns the same instance, so collections built from it share objects with the table.
	/// </summary>
	public LootItem Save()
	{
		return this;
	}


}

public class LootItems : MonoBehaviour {

	public Sprite[] Items;
	public string[] ItemNames;
	private	bool loaded;
	Hashtable ItemList;
	public static LootItems Instance;
	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	public LootItem ReturnItem(int id)
	{

		// ItemList is null until InitTable or LoadTable runs, so calling this earlier throws
		// NullReferenceException. Unknown IDs get a blank item with ID 0.
		if(ItemList.ContainsKey(id))
		{
			return (LootItem)ItemList[id];
		}

		return new LootItem();
	}
	
	
	public void InitTable()
	{
		ItemList	= new Hashtable();
		//create table
		for(int x = 0; x < ItemNames.Length; x++)
		{
			// IDs are the 1-based position in ItemNames, matching the cases in ItemInfo. A name
			// with no sprite of that name is skipped, which leaves a gap in the IDs.
			int id = x + 1;

			for(int y = 0; y < Items.Length; y++)
			{
				if(Items[y].name == ItemNames[x])
				{
					LootItem	item = new LootItem();

					string[] info = ItemInfo(id);

					item.ID = id;
					item.Name = info[0];
					item.Description = info[1];
					item.sprite = Items[y];
					item.spritename = ItemNames[x];
					item.Owned = false;					
					
					ItemList.Add(id,item);
					break;
				}
			}
		}

		loaded = true;
	}
	
	public void LoadTable(LootCollection l)
	{
		ItemList = new Hashtable();
		
		for(int x = 0; x < l.Items.Count; x++)
		{
			LootItem	item = l.Items[x];

			// A null sprite is looked up again by spritename. The loop does not break, so the last
			// match wins, and an unmatched name leaves the sprite null.
			if(item.sprite == null)
			{
				//reset sprite
				for(int y = 0; y < Items.Length; y++)
				{
					if(Items[y].name == item.spritename)
					{
						item.sprite = Items[y];
					}
				}
			}

			// Hashtable.Add throws ArgumentException if the collection holds two items with the
			// same ID.
			ItemList.Add(item.ID,item);
		}

		loaded = true;
	}
	
	public LootCollection ReturnCollection()
	{
		LootCollection l = new LootCollection();
		l.Items = new List<LootItem>();
		
		foreach(LootItem item in ItemList.Values)
		{
			l.Items.Add(item.Save());
		}
		
		return l;
	}
	
	public LootItem ReturnNewItem()
	{
		LootCollection l = ReturnCollection();
		
		List<LootItem> FoundItems = l.Items.FindAll(x => x.Owned == false);
		
		if(FoundItems.Count > 0)
		{
			// Random.Range with int bounds excludes the maximum, so index runs from 0 to Count -
			// 1.
			int index = UnityEngine.Random.Range(0,FoundItems.Count);
			return FoundItems[index];
		}
		
		LootItem nullrandom = new LootItem();
		nullrandom.Description = string.Empty;
		nullrandom.ID = -1;
		nullrandom.Name = string.Empty;
		nullrandom.Owned = true;

		return nullrandom;
	}
	
	public void GotLoot(int id)
	{
		ActiveRunData.Instance.AddLoot(id);
		// An ID not in the table gives null, and setting Owned on it throws. The write-back stores
		// the same reference again.
		LootItem item = (LootItem) ItemList[id];
		item.Owned = true;
		ItemList[id] = item;
	}

	public	string[] ItemInfo(int id)
	{
		string[] s = new string[]{string.Empty,string.Empty};
		
		// IDs 1 to 16 have text, and any other ID returns two empty strings.
		switch(id)
		{
		case 1:
			s = new string[]{"Old Book","An accurate history for the town"};
			break;
		case 2:
			s = new string[]{"Dragon Crystal","This crystal is said to contain the power of the dragons"};
			break;
		case 3:
			s = new string[]{"Treasure Chest","Locked right ... Must be something good"};
			break;
		case 4:
			s = new string[]{"Scientific Equipment","Scientists are trying to fix the Undead Affliction"};
			break;
		case 5:
			s = new string[]{"Gold Bars","I'm Rich!"};
			break;		
		case 6:
			s = new string[]{"Gold Pile","There is enough to buy my own town!"};
			break;
		case 7:
			s = new string[]{"Old Lamp","For my first wish... oh just oil ... [SOB]"};
			break;
		case 8:
			s = new string[]{"Lunch Sack","I do love a good sandwich."};
			break;
		case 9:
			s = new string[]{"Bob","Why is he just called Bob?"};
			break;
		case 10:
			s = new string[]{"Moglin Juice","It's gonna be a good night!"};
			break;
		case 11:
			s = new string[]{"Ham Dinner","Finally bones with meat on it!"};
			break;
		case 12:
			s = new string[]{"Jack Pumpkin","AHHH! it's possessed!!!"};
			break;
		case 13:
			s = new string[]{"Random Skull","Why would they keep this?"};
			break;
		case 14:
			s = new string[]{"Roasted Bean Dripper","How do I plug this in? Not fair!"};
			break;
		case 15:
			s = new string[]{"Crystal Ball","My reflection looks good!"};
			break;
		case 16:
			s = new string[]{"Anvil","This is heavy."};
			break;
		default:
			s = new string[]{string.Empty,string.Empty};
			break;
		}
		
		return s;
	}
}
