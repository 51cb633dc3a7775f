using UnityEngine;

public class SwitchVillagerStatus : MonoBehaviour {

    public int Status;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        // Pushes Status into the Animator's "charstate" integer every time the object is enabled,
        // so a reused object picks up its state again.
        this.GetComponent<Animator>().SetInteger("charstate", Status);
    }
}
