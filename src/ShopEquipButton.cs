using UnityEngine;
using UnityEngine.UI;

public class ShopEquipButton : MonoBehaviour {
	public ShopScripts shop;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs a PlayMakerFSM on this object. The save runs before the Equip event is sent.
	/// </summary>
	public void LoadNewCharacter() {
		shop.SetID ();
		DataManager.Instance.SaveData (2);
		gameObject.GetComponent<PlayMakerFSM>().SendEvent("Equip");
	}
}
