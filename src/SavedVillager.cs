/*
 * Drives a chasing monster that slows over time until it is saved. Each enable resets it to
 * monster form at startrunspeed and starts the slowdown coroutine. ChangeName.MoreSpeed events
 * speed it up and restart the slowdown when it has finished. Saved swaps in the villager with
 * particles, stops the coroutine and halts movement.
 */
using UnityEngine;
using System.Collections;

public class SavedVillager : MonoBehaviour {
	public EnemyController Controller;
	public GameObject Monster;
	public GameObject Villager;
	public GameObject Particles;
	public float startrunspeed;
	public float maxrunspeed;
	public float minrunspeed;
	public float incamount;
	public float inctime;
	/// <summary>
	/// True while slowdown runs; StartSlowingDown and SpeedUp check it so that a second copy of the
	/// coroutine is not started.
	/// </summary>
	bool inslowdown = false;
	bool isSaved = false;

	void OnEnable() {
		if (Controller == null) {
			Controller = GetComponent<EnemyController>();
		}
		ChangeName.MoreSpeed += SpeedUp;
		inslowdown = false;
		isSaved = false;
		Controller.runSpeed = startrunspeed;
		Monster.SetActive (true);
		Villager.SetActive (false);
		Particles.SetActive (false);
		Controller.moveChar = true;
		StartSlowingDown ();
	}

	void OnDisable() {
		ChangeName.MoreSpeed -= SpeedUp;
	}

	public void Saved ()
	{
		ActiveRunData.Instance.AddVillager ();
		Monster.SetActive (false);
		Villager.SetActive (true);
		Particles.SetActive (true);
		isSaved = true;
		// Stopped by name, which works because the coroutine is always started by its name string.
		StopCoroutine ("slowdown");
		Controller.moveChar = false;
	}

	public void StartSlowingDown ()
	{
		if (!inslowdown) {
			StartCoroutine ("slowdown");
		}
	}

	IEnumerator slowdown ()
	{
		inslowdown = true;
		while (Controller.runSpeed > minrunspeed && !isSaved) {
			Controller.runSpeed -= incamount;
			float rs = Controller.runSpeed;
			// While the end pause is on, speed is held at 0, then restored to the value reached
			// before the pause.
			while (DataManager.Instance.endpause) {
				Controller.runSpeed = 0;
				yield return null;
			}
			Controller.runSpeed = rs;
			yield return new WaitForSeconds (inctime);
		}
		inslowdown = false;
	}

	public void SpeedUp ()
	{

		// With maxrunspeed 10, it speeds up only at 9.5 or below, so one step of 1.2 can end as
		// high as 10.7.
		if (Controller.runSpeed <= maxrunspeed - 0.5f && !isSaved) {
			Controller.runSpeed += 1.2f;
		}
	
		if (!inslowdown && !isSaved) {
			StartCoroutine("slowdown");
		}
	}
}
