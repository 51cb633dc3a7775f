using UnityEngine;

public class PetController : MonoBehaviour {

	private Animator anim;

	// Use this for initialization
	void Start () {
	
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//clear all triggers in the animator so that no two will ever happen together... there here just to check;
	private void cleartriggers(){
		anim.ResetTrigger("idle");
		anim.ResetTrigger("run");
		anim.ResetTrigger("jump");
		anim.ResetTrigger("fall");
		anim.ResetTrigger("dead");
	}
	public void RunTrigger(string s){
		try{
			// May run before Start, so fetch the Animator here.
			if(anim==null){ anim = GetComponent<Animator>();}
			// Reset pending triggers first so an earlier one cannot fire after this.
			cleartriggers();
			anim.SetTrigger(s);
		}catch{
			Debug.Log("anim is null");
		}
	}
}
