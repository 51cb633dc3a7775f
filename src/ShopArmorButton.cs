/*
 * One character entry in the shop. InitButton stores the owned flag and cost, sets the check and
 * chains and tints the button. SelectCharacter then shows either Buy or Owned, fills the cost text
 * and passes ID to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopArmorButton : MonoBehaviour {
	public ShopScripts Shop;
	public int ID;
	public GameObject BuyButton;
	public GameObject OwnedText;
	public Text Cost;
	public GameObject chains;
	public GameObject Check;
	bool _isowned;
	string _cost = string.Empty;
	/// <summary>
	/// Set in Start, so EnableButton needs Start to have run first.
	/// </summary>
	Button thisBtn;

	// Use this for initialization
	void Start () {
		thisBtn = gameObject.GetComponent<Button> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void InitButton(string name, string cost, bool ischecked, bool isOwned) {
		// Always starts with Buy shown, even when owned; SelectCharacter sets the right one from
		// the stored flag.
		BuyButton.SetActive (true);
		OwnedText.SetActive (false);
		_isowned = isOwned;
		_cost = cost;
		Check.SetActive (ischecked);
		chains.SetActive (!isOwned);
		SetColor (isOwned);
	}

	public void EnableButton(bool enable) {
		thisBtn.interactable = enable;
	}

	public void SetColor(bool isOwned) {
		if (!isOwned) {
			// Unowned entries are dimmed to 60% grey.
			GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f, 1);
		} else {
			GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}
	}

	public void SelectCharacter() {
		if (!_isowned) {
			BuyButton.SetActive(true);
			OwnedText.SetActive(false);
		} else {
			BuyButton.SetActive(false);
			OwnedText.SetActive(true);
		}
		Cost.text = _cost;
		Shop.SetCharacter (ID);
	}
}
