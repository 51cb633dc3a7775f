/*
 * Drives the Animator's "IdleState" parameter: after a random wait between TimeMin and TimeMax it
 * sets it to 1, and ResetIdle or StopIdle cancel any pending wait and set it back to 0.
 */
using UnityEngine;
using System.Collections;


public class CharacterIdleController : MonoBehaviour {

	private Animator anim;
    public float TimeMin;
    public float TimeMax;
    public bool Mute;


	// Use this for initialization
	void Start () 
	{
		anim=GetComponent<Animator>();
        if(!Mute) StartCoroutine("RandomAxe");
	}
	
	// Update is called once per frame
	void Update () 
	{
				
	}
	
	IEnumerator RandomAxe()
	{
		float wait = Random.Range(TimeMin,TimeMax);
		yield return new WaitForSeconds(wait);
		anim.SetInteger("IdleState",1);
	}
	
	public void ResetIdle() {
		// StopCoroutine by name only stops coroutines started with the same string, so every start
		// here uses the string form.
		StopCoroutine("RandomAxe");
		anim.SetInteger("IdleState",0);
        if (!Mute) StartCoroutine("RandomAxe");
	}


    public void StopIdle() {
        StopCoroutine("RandomAxe");
        anim.SetInteger("IdleState", 0);
    }

    public void StopDeath() {
        anim.SetInteger("CharState", 10);
    }

}
