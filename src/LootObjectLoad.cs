using UnityEngine;

public class LootObjectLoad : MonoBehaviour {
	public GameObject top;
	public GameObject btm;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {
		// Integer Range excludes the max, giving 1 to 10; values 1 to 5 show top, so each side has
		// a 50/50 chance.
		int ranNumb = Random.Range(1,11);
		if (ranNumb <= 5) {
			top.SetActive(true);
			btm.SetActive(false);
		} else {
			top.SetActive(false);
			btm.SetActive(true);
		}
	}
}
