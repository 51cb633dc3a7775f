/*
 * Fills a loot or quest reward panel, either with the icon, title and text of a LootItems entry or
 * with a quest description and amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootAward : MonoBehaviour {

	public Image Icon;
	public Text Title;
	public Text Desc;
	public Text Award;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(int id)
	{
		LootItem item = LootItems.Instance.ReturnItem(id);
		Icon.sprite = item.sprite;
		Title.text = item.Name;
		Desc.text = item.Description;
		
		// Award may be unassigned for loot panels.
		if(Award != null) Award.text = "+" + item.Reward.ToString();
	}
	
	public void InitQuest(string desc, int amount)
	{
		Desc.text = desc;
		Award.text = "+" + amount.ToString();
	}
	
}
