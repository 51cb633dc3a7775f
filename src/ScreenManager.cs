/*
 * Switches among UI screens by their index in AllScreens; a CurrentState of -1 means no screen is
 * shown yet. A request for the current screen is ignored. Otherwise the runswitch coroutine fires
 * the old screen's exit trigger, waits ExitDelay, deactivates it, activates the new screen and
 * fires its intro trigger. The index is a list position, not the id field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class SingleScreen {
	public int id;
	public bool HasExitAnim;
	public bool HasIntroAnim;
	public GameObject UIElement;
	public float IntroDelay;
	public float ExitDelay;
	public int PMID;
	public string IntroTrigger;
	public string ExitTrigger;
}

public class ScreenManager : MonoBehaviour {
	public bool InIntro = true;
	public int CurrentState = -1;
	public bool inrun = false;
	public List<SingleScreen> AllScreens;
	public static ScreenManager Instance;

	void Start() {
		DisableAll ();
	}

	void Awake () {
		Instance = this;
	}

	public void DisableAll() {
		for (int i = 0; i < AllScreens.Count; i++) {
			AllScreens[i].UIElement.SetActive(false);
		}

	}

	public void SwitchScreen (int requestedscreen) {
		if (requestedscreen != CurrentState) {
			StartCoroutine("runswitch", requestedscreen);
		}
	}

	IEnumerator runswitch(int requestedState) {
		if (CurrentState != -1) {
			if (AllScreens [CurrentState].HasExitAnim) {
				AllScreens[CurrentState].UIElement.GetComponent<Animator>().SetTrigger(AllScreens[CurrentState].ExitTrigger);
				yield return new WaitForSeconds(AllScreens[CurrentState].ExitDelay);
			}
			AllScreens [CurrentState].UIElement.SetActive (false);
		}

		// requestedState must be a valid index into AllScreens.
		AllScreens [requestedState].UIElement.SetActive (true);

		if (AllScreens[requestedState].HasIntroAnim) {
			AllScreens[requestedState].UIElement.GetComponent<Animator>().SetTrigger(AllScreens[requestedState].IntroTrigger);
		}

		// Updated only after the new screen is active, so during the exit wait CurrentState still
		// names the old screen.
		CurrentState = requestedState;
		yield return null;
	}

	/// <summary>
	/// Static shortcut that relies on Instance having been set in Awake.
	/// </summary>
	public static void Switch(int i) {
		Instance.SwitchScreen (i);
	}
}
