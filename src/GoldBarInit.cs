using UnityEngine;
using UnityEngine.UI;

public class GoldBarInit : MonoBehaviour {




	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		// Refreshes the gold display every time the bar is enabled.
		DataManager.Instance.SetGold();
	}

}
