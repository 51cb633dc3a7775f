/*
 * Fires pooled "DarkFire" items from the mouth position and returns this object to
 * HyperPoolingSystem, marking the boss defeated unless the object is named DarkFire.
 */
using UnityEngine;
using System.Collections;

public class Dracolich : MonoBehaviour {
	
	public Transform mouth;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FireProjectile() {
		HyperPoolingSystem.Instance.CreateItem("DarkFire",mouth.position);
	}

	public void DestroyMe() {
		if (gameObject.name != "DarkFire") {
			TrackManagment.Instance.bossDefeated = true;
			TrackManagment.Instance.bossSpawned = false;

		}
		// Pool removal happens one frame later, after the track flags are set.
		StartCoroutine("byebye");
	}

	IEnumerator byebye() {
		yield return null;
		HyperPoolingSystem.Instance.RemoveItem(gameObject);
	}
}
