/*
 * Moves the object from its starting position toward a fixed end point over TimeToFinish seconds,
 * then jumps back to the start and repeats for as long as it is active.
 */
using UnityEngine;
using System.Collections;

public class bgCam : MonoBehaviour {

	public float TimeToFinish;

	private Vector3 startingpos;

	// Use this for initialization
	void Start () {
		startingpos = transform.position;
		StartCoroutine ("movethis");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator movethis()
	{
		float t = 0f;
		float timetomove = TimeToFinish;
		Vector3 start = startingpos;
		Vector3 end = new Vector3 (81.0f, -77.5f, 0f);

		while (t < timetomove) 
		{
			// The loop stops once t reaches timetomove, so fraction stays below 1 and the last
			// frame lands just short of end before the restart snaps the object back to start.
			float fraction = t / timetomove;
			transform.position = Vector3.Lerp (start, end, fraction);
			t += Time.deltaTime;
			yield return null;

		}
		StartCoroutine ("movethis");
	}
}
