/*
 * Drops loot where an enemy dies. A roll against mydef.DropPercentage picks hearts, coins or
 * souls, unless OnlySpawnType fixes the type, and RunEnd also adds a guaranteed coin and soul.
 * Items go through the static SpawnItem hook when it is set, otherwise through Resources.
 */
using UnityEngine;

public class EnemyObjectSpawn : MonoBehaviour {

	public EnemyDefinition mydef;

	public static System.Action<string,Vector3> SpawnItem;

	public int OnlySpawnType = -1;
	public bool AllowSpawn = true;

	int heartchance = 20;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RunItemEnd() {
		int val = Random.Range(0,100);
		float x = Random.Range(0.1f,0.35f);
		Vector3 pos = transform.position + new Vector3(x,0,0);
		// val is 0–99, so a DropPercentage of 20 drops on 21 of 100 rolls, and 100 or more always
		// drops.
		if (val <= mydef.DropPercentage && AllowSpawn) {
			// The int Range excludes the max, so types are 0, 1 or 2; an OnlySpawnType of 0 or
			// more overrides the roll.
			int itemtype = Random.Range(0,3);
			if (OnlySpawnType >= 0) {
				itemtype = OnlySpawnType;
			}
			switch (itemtype) {
			case 0:
				//heart
				int hval = Random.Range(0,101);
				// hval spans 0–100, so a heart appears on 21 of 101 rolls even after the type roll
				// picks hearts.
				if (hval <= heartchance) {
					sendItem("Heart",pos);
				}
				break;
			case 1:
				//gold coins
				for(int x1 =0; x1 < mydef.GoldDrop; x1++) {
					sendItem("coin",pos);
				}
				break;
			case 2:
				for(int x2 =0; x2 < mydef.SoulDrop; x2++) {
					//souls
					sendItem("Soul",pos);
				}
				break;
			}
		}
	}

	public void RunEnd() {
		int val = Random.Range(0,100);
		float x = Random.Range(0.1f,0.35f);
		Vector3 pos = transform.position + new Vector3(x,0,0);
		if (AllowSpawn) {
			// Unlike RunItemEnd, one coin and one soul are dropped before the chance roll.
			sendItem("coin",pos);
			sendItem("Soul",pos);
		}
		if (val <= mydef.DropPercentage && AllowSpawn) {
			int itemtype = Random.Range(0,3);
			if (OnlySpawnType >= 0) {
				itemtype = OnlySpawnType;
			}
			switch (itemtype) {
			case 0:
				//heart
				int hval = Random.Range(0,101);
				if (hval <= heartchance) {
					sendItem("Heart",pos);
				}
				break;
			case 1:
				//gold coins
				for(int x1 =0; x1 < mydef.GoldDrop; x1++) {
					sendItem("coin",pos);
				}
				break;
			case 2:
				for(int x2 =0; x2 < mydef.SoulDrop; x2++) {
					//souls
					sendItem("Soul",pos);
				}
				break;
			}
		}
	}

	void sendItem(string name,Vector3 pos) {
		if (SpawnItem != null) {
			SpawnItem(name,pos);
		}
		else {
			// With no subscriber, the prefab is instantiated and then toggled inactive and active,
			// so its OnEnable runs again with the new position already set.
			GameObject go = Instantiate(Resources.Load("Objects/" + name) as GameObject);
			go.SetActive(false);
			go.transform.position = pos;
			go.SetActive(true);
		}
	}

	public void RunExplosion() {
		GameObject go = Instantiate(Resources.Load("FX/" + "fireExp") as GameObject);
		go.transform.position = transform.position;
	}
	
	public void RunDeathExplosion() {
		GameObject go = Instantiate(Resources.Load("FX/" + "deathExplosionBase") as GameObject);
		go.transform.position = transform.position;
	}
	
	public void ReturnToPool() {
		HyperPoolingSystem.Instance.RemoveItem(this.gameObject);
	}
}
