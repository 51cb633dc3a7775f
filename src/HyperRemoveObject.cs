using UnityEngine;

public class HyperRemoveObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Remove()
	{
		// The object's name must still match its prefab name, or it is not found.
		HyperPoolingSystem.Instance.RemoveItem(gameObject);
	}
}
