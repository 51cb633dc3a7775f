/*
 * Stops its AudioSource and destroys its object when AudioManager kills all loops or the loop with
 * this name.
 */
using UnityEngine;

public class AudioFXLoop : MonoBehaviour {
	private string loopName;

	/// <summary>
	/// Call before a KillLoop event arrives, or that event's name cannot match this loop.
	/// </summary>
	public void Init(string lname) {
		loopName = lname;
	}

	void OnEnable() {
		AudioManager.KillLoop += KillLoop;
		AudioManager.KillAllLoops += Kill;
	}

	void OnDisable() {
		AudioManager.KillLoop -= KillLoop;
		AudioManager.KillAllLoops -= Kill;
	}

	void KillLoop(string lname) {
		if (lname == loopName)
			Kill();
	}

	void Kill() {
		GetComponent<AudioSource>().Stop();
		Destroy(gameObject);
	}
}
