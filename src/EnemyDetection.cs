using UnityEngine;

public class EnemyDetection : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// This name matches the CharacterController2D event handler style, but Unity itself never
	/// calls it by this name.
	/// </summary>
	void onTriggerEnterEvent (Collider2D col)
	{
		if (col.gameObject.tag == "Player") {
			Debug.Log ("<<<< Start Moving 2"); 
		}
	}
}
