using UnityEngine;
using UnityEngine.UI;

public class RandomTips : MonoBehaviour {
	public string[] Tips;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		// The int overload excludes the max, so the index is always in range; an empty Tips array
		// throws on the next line.
		int index = Random.Range (0, Tips.Length);
		GetComponent<Text> ().text = Tips [index];
	}
}
