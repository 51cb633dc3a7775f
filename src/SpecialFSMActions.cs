/*
 * Passes each public call on to the PlayMaker FSM on the same object, as either the "end" event or
 * the "movetopoint" event.
 */
using UnityEngine;

public class SpecialFSMActions : MonoBehaviour 
{

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void DaimyoEnd()
	{
		PlayMakerFSM fsm = gameObject.GetComponent<PlayMakerFSM>();
		fsm.SendEvent("end");
	}

	public void DaimyoMove()
	{
		PlayMakerFSM fsm = gameObject.GetComponent<PlayMakerFSM>();
		fsm.SendEvent("movetopoint");
	}
}
