/*
 * Turns off this object's particle emission or sprite when the options ask for low quality,
 * checking once from a coroutine started at Start.
 */
using UnityEngine;
using System.Collections;

public class QualityCheck : MonoBehaviour {
	public ParticleSystem particles;
	public SpriteRenderer sprite;
	public bool isParticle;

	// Use this for initialization
	void Start () {
		StartCoroutine ("runCheck");
	}

	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator runCheck() {
		yield return null;
		// Waits until the end of the next frame, so the check runs after every Start and Update of
		// the first frame.
		yield return new WaitForEndOfFrame ();
		if (OptionsManager.Instance.LowQuality) {
			if(isParticle) {
				particles.enableEmission = false;
			} else {
				sprite.enabled = false;
			}
		}
	}
}
