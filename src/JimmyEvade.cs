using UnityEngine;

public class JimmyEvade : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets animator state 2; JimmyReset fires resetEvade when its state is entered.
	/// </summary>
	public void evade()
	{
		GetComponent<Animator>().SetInteger("charstate",2);
	}
}
