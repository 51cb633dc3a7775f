/*
 * Public methods send named events to the PlayMaker state machines on this GameObject.
 */
using UnityEngine;

public class StateManagerScripts : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	public void GoToCharacterSelection()
	{
		sendevent ("Menu", "GotoCharacterSelect");
	}
	public void GotoMainMenu()
	{
		sendevent ("Menu", "GotoMainMenu");
	}
	public void GotoGame()
	{
		sendevent ("Menu", "OutOfMenu");
		// The menu machine is left first, then the main machine starts the game.
		sendevent ("Main", "GotoGame");
	}
	private void sendevent(string fsmname,string eventname)
	{
		// Each machine on this object with a matching name receives the event.
		PlayMakerFSM[] fsms = GetComponents<PlayMakerFSM> (); 
		for(int i=0;i<fsms.Length;i++)
		{
			if(fsms[i].FsmName == fsmname)
			{
				fsms[i].SendEvent(eventname);
			}
		}	
	}
}
