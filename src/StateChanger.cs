/*
 * Relays a state name to every subscriber of the static ChangeState event, and does nothing when
 * none are registered.
 */
using UnityEngine;

public class StateChanger : MonoBehaviour 
{
	public static System.Action<string> ChangeState;
	public static StateChanger Instance;

	void Awake()
	{
		Instance = this;
	}

	public void sendState(string s)
	{
		SendState(s);
	}

	public static void SendState(string s)
	{
		if(ChangeState!=null)
		{
			ChangeState(s);
		}
	}
}
