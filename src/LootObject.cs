using UnityEngine;
using UnityEngine.UI;

public class LootObject : MonoBehaviour {
	public LootItem item;
	public Image Icon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init (LootItem i) {
		item = i;
		Icon.sprite = i.sprite;
		// Unowned items are tinted black, so only the sprite's silhouette shows.
		Icon.color = item.Owned ? Color.white : Color.black;
	}

	public void ItemPress() {
		if (item.Owned) {
			StatsSystem.Instance.SetItemName(item.Name);
		} else {
			// An unowned item's name stays hidden behind question marks.
			StatsSystem.Instance.SetItemName("???");
		}
	}
}
