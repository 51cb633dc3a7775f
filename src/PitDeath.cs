using UnityEngine;

public class PitDeath : MonoBehaviour {
	public CharacterController2D player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {
		// Unsubscribed in OnDisable so that a disabled pit stops handling the player's triggers.
		player.onTriggerEnterEvent += OnTriggerEnter2D;
	}

	void OnDisable() {
		player.onTriggerEnterEvent -= OnTriggerEnter2D;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") {
			// Moves the player to a fixed respawn point instead of ending the run.
			other.gameObject.transform.position = new Vector3(0,-2.8f,0);
		}
	}
}
