/*
 * When DataManager reports hasmultiplier, SpawnPet replaces every child of this object with a new
 * DaimyoPet loaded from Resources, placed at unit scale on the local origin.
 */
using UnityEngine;

public class PetSpawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SpawnPet () {
		if (DataManager.Instance.hasmultiplier) {
			if (transform.childCount > 0) {
				for (int i = 0; i < transform.childCount; i++) {
					Destroy(transform.GetChild(i).gameObject);
				}
			}


			GameObject pet = Instantiate(Resources.Load("Characters/Pets/DaimyoPet")) as GameObject;
			pet.transform.parent = this.transform;
			pet.transform.localScale = new Vector3(1,1,1);
			pet.transform.localPosition = Vector3.zero;

		}
	}
}
