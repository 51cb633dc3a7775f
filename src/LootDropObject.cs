/*
 * Pickup that takes a random unowned loot item each time it is enabled and reports it to LootItems
 * when the player touches it.
 */
using UnityEngine;

public class LootDropObject : MonoBehaviour {

	public int ID;
	public SpriteRenderer ren;
	// Use this for initialization
	void OnEnable () {
		
		Init();
	}
	
	public	void Init()
	{
		if(LootItems.Instance != null)
		{
			LootItem item = LootItems.Instance.ReturnNewItem();
			
			if(ren == null)	ren = GetComponent<SpriteRenderer>();
			
			// An ID of -1 means every item is owned, so the pickup hides itself.
			if(item.ID != -1)
			{
				ID = item.ID;
				ren.sprite = item.sprite;

			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		
		if(other.gameObject.tag == "Player")
		{
			LootItems.Instance.GotLoot(ID);
			
			//move me out
			gameObject.SetActive(false);
		}
	}
}
