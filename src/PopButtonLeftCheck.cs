/*
 * On press, if the active run holds at least six runes, sends "goportal" to the FSM and calls
 * EndLoops("rune"); otherwise it only logs.
 */
using UnityEngine;

public class PopButtonLeftCheck : MonoBehaviour
{
    public PlayMakerFSM gpManager;
	
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

    public void CheckPress()
    {
        bool isready = false;

        if (ActiveRunData.Instance.RuneCount >= 6)
            isready = true;

        if (isready)
        {
            gpManager.SendEvent("goportal");
            DataManager.Instance.EndLoops("rune");
        }
        else
        {
            Debug.Log("pressed runes, not good");
        }
    }
}
