using UnityEngine;

public class DragonActions : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DragonSend() {
		// Hands this object to the parent, which deactivates it through DragonRecieve; with no
		// parent receiver nothing happens.
		transform.parent.gameObject.SendMessage("DragonRecieve",this.gameObject,SendMessageOptions.DontRequireReceiver);
		
	}
	
	public void DragonRecieve(GameObject g) {
		
		g.SetActive(false);
	}
}
