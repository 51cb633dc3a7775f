/*
 * Shows one shop upgrade's title, description, cost and five-pip level meter, and swaps the buy
 * button for a maxed-out marker at level 5. While enabled it listens to PowerUpShop.UpdateButton,
 * which reaches every button, but only the one whose ID matches refreshes. Buy presses go to
 * PowerUpShop.Instance with this ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpBtn : MonoBehaviour {
	public int ID;
	public Text ItemTitle, ItemDesc, ItemCost;

	public GameObject BuyButton, MaxedOut;

	public Image Crit1, Crit2, Crit3, Crit4, Crit5;

	public Image Icon;

	void OnEnable(){
		PowerUpShop.UpdateButton += UpdateItem;
	}

	void OnDisable(){
		PowerUpShop.UpdateButton -= UpdateItem;
	
	}
	//initialize this item
	public void Init(int id, string title, string desc, int cost, int lvl){
		this.ID = id;
		// Only exactly 5 counts as maxed, so a level above 5 still shows the cost and the buy
		// button.
		bool maxed = (lvl == 5) ? true : false;

		ItemTitle.text = title;
		ItemDesc.text = desc;
		ItemCost.text = (maxed) ? "---" : cost.ToString("#,##0");

		if (maxed) {
			MaxedOut.SetActive(true);
			BuyButton.SetActive(false);
		} else {
			MaxedOut.SetActive(false);
			BuyButton.SetActive(true);
		}

		EnableCrits (lvl);
	}

	public void SetIcon(Sprite icon){
		Icon.sprite = icon;
	
	}

	public void UpdateItem(int id, int cost, int lvl){
	
		if (id == ID) {
			bool maxed = (lvl == 5) ? true : false;
			ItemCost.text = (maxed) ? "---" : cost.ToString("#,##0");

			if (maxed) {
				MaxedOut.SetActive(true);
				BuyButton.SetActive(false);
			} else {
				MaxedOut.SetActive(false);
				BuyButton.SetActive(true);
			}
			EnableCrits(lvl);
		
		}
	}

	public void BuyUpgrade(){
		PowerUpShop.Instance.BuyUpgrade(ID);
	}
	

	private void clearCrits(){
			Crit1.color = Color.black;
			Crit2.color = Color.black;
			Crit3.color = Color.black;
			Crit4.color = Color.black;
			Crit5.color = Color.black;
	
	}
	/// <summary>
	/// Blacks out all pips, then whitens the first lvl of them, so lvl 3 lights Crit1 to Crit3, and
	/// zero or a negative level leaves all black.
	/// </summary>
	private void EnableCrits(int lvl){
		clearCrits ();
		if (lvl > 0) {
			if (lvl >= 1)
				Crit1.color = Color.white;
			if (lvl >= 2)
				Crit2.color = Color.white;
			if (lvl >= 3)
				Crit3.color = Color.white;
			if (lvl >= 4)
				Crit4.color = Color.white;
			if (lvl >= 5)
				Crit5.color = Color.white;
		}
	}
}
