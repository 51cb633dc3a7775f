/*
 * Runs the startup loading screen: it initializes FB and starts HyperPoolingSystem, then moves a
 * slider through three phases. These are pool filling (0–0.5), briefly activating each LoadThese
 * child (0.5–0.75) and additive loading of scene 1 (0.75–1). Once loading finishes it removes the
 * loader objects, lets the scene activate and destroys the loader camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FirstLoadCheck : MonoBehaviour {
	public HyperPoolingSystem ps;
	public Slider loader;
	public Text lbl;
	public GameObject RemoveThese;

	public GameObject DelCam;
	public GameObject LoadThese;
	List<Transform> loaderObjects;

	public bool FBDidInit;
	public static FirstLoadCheck Instance;

	public bool TestMode;

	// Use this for initialization
	void Start () {
		FB.Init (delegate() {
			
			FBDidInit = true; }, null, null);
		StartCoroutine ("StartPool");



	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake() {
		Instance = this;
	}

	IEnumerator StartPool() {
		loaderObjects = new List<Transform> ();
		foreach (Transform child in LoadThese.transform) {
			loaderObjects.Add(child);
		}
		int lcount = loaderObjects.Count;
		int currentcount = 0;
		ps.enabled = true;
		while (!ps.ready) {
			loader.value = ps.PercentLoaded / 2;
			yield return null;
		}
		foreach (Transform child in loaderObjects) {
			currentcount += 1;
			// With 4 children, the third sets 0.5 + 3/4/4 = 0.6875.
			loader.value = 0.5f + ((float)currentcount / (float)lcount / 4);

			child.gameObject.SetActive (true);
			yield return null;
			yield return new WaitForSeconds(0.15f);
			child.gameObject.SetActive(false);
			
		}
		// TestMode wipes the ES2 default save folder and all PlayerPrefs before the game loads.
		if (TestMode) {
			ES2.DeleteDefaultFolder ();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			yield return null;
		}
		yield return null;
		StartCoroutine ("loadgame");
	}

	IEnumerator loadgame() {
		AsyncOperation asyncLoadLevel = Application.LoadLevelAdditiveAsync(1);
		asyncLoadLevel.allowSceneActivation = false;
		// With allowSceneActivation false, Unity holds progress at 0.9, so this loop ends there
		// and the bar reaches 0.975.
		while (asyncLoadLevel.progress < 0.9f) {
			loader.value = 0.75f + (asyncLoadLevel.progress / 4f);
			yield return null;
		}
		yield return null;
		loader.gameObject.SetActive (false);
		lbl.text = "Complete";
		yield return new WaitForSeconds(0.25f);
		Destroy (RemoveThese);
		asyncLoadLevel.allowSceneActivation = true;
		yield return asyncLoadLevel;
		// The loader camera is removed only after the new scene has activated.
		Destroy (DelCam);

	}

	void LoadMainGame() {
		Application.LoadLevel (1);
	}
}
