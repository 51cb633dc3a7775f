using UnityEngine;

public class PoolingDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void destroyme () {
		HyperPoolingSystem.Instance.RemoveItem(gameObject);
	}

	public void GotRune() {
		// The rune is counted before the object leaves the scene through the pool.
		DataManager.Instance.GotRune();
		destroyme();
	}
}
