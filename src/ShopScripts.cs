/*
 * Runs the armor shop screen. LoadData reads gold, the equipped armor and the armor list from
 * InventorySystem, indexes the armors by ID, and fills the upgrade rows, the six armor buttons and
 * the character preview. Picking an armor with SetCharacter plays a light-shaft transition that
 * shows one of six character models, then either equips that armor when it is owned or offers the
 * buy button. Buying armor, finishing a rewarded video and closing the window all save through
 * DataManager.SaveData(2). Closing plays an exit animation, turns the scene cameras back on and
 * returns to screen 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScripts : MonoBehaviour
{
	public ParticleSystem LightShaft;

	public GameObject Character1, Character2, Character3, Character4, Character5, Character6;

	public Button Char01, Char02, Char03, Char04, Char05, Char06;

	public Sprite sp1, sp2, sp3, sp4, sp5, sp6;

	public SpriteRenderer bgsprite;

	public Text CharacterTitle, GoldCount;

	public PlayMakerFSM GamePlayManager;

	public GameObject BuyButton, OwnedButton;

	public Text GoldLvl, GoldPrice, HealthLvl, HealthPrice, SpcLvl, SpcPrice, MagnetLvl, MagnetPrice;

	public Text ShieldLvl, ShieldPrice, ItemsLvl, ItemsPrice, RunesLvl, RunesPrice, DescText, BonusText;

	public GameObject cam1, cam2, BattleCam;

	/// <summary>
	/// ID of the armor being previewed, matched against Armors.ID. In runSwitch, IDs 1 to 6 select
	/// AllArmors[ID - 1] and Character1 to Character6.
	/// </summary>
	public int SelectedID;

	/// <summary>
	/// Gold added for each finished rewarded video. With the default of 20, a balance of 480
	/// becomes 500.
	/// </summary>
	public int VideoRewared = 20;

	/// <summary>
	/// Armors keyed by ID and built in LoadData. SetCharacter and BuyArmor read it, so LoadData
	/// must run first or they hit a null dictionary.
	/// </summary>
	private Dictionary<int, Armors> ArmorSets;

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awoken shop.
	/// </summary>
	public static ShopScripts Instance;

	/// <summary>
	/// True while CamsOff has hidden the scene cameras. It blocks repeat calls until Change clears
	/// it; CamsOn leaves it as it is.
	/// </summary>
	private bool inUI;

	// Event listener to update screen if needed
	public static Action CheckArmor;

	private void Start()
	{
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.G))
		{
			InventorySystem.Instance.Gold += 100;
			GoldCount.text = InventorySystem.Instance.Gold.ToString("#,##0");
		}
	}

	private void OnEnable()
	{
		// The ad callbacks are attached only while the shop is enabled and are removed in
		// OnDisable. A disabled shop therefore gets no video results, and enabling the shop again
		// does not add a second handler.
		AdManager.OnVideoCompleted += VideoPlayed;
		AdManager.OnVideoFail += VideoFailed;

		// Runs every listener registered on CheckArmor each time the shop is shown. The null check
		// covers the case where nothing has registered.
		if (CheckArmor != null)
			CheckArmor();
	}

	private void OnDisable()
	{
		AdManager.OnVideoCompleted -= VideoPlayed;
		AdManager.OnVideoFail -= VideoFailed;
		// Disabling the shop by any route turns the scene cameras back on, as CloseWindow also
		// does.
		CamsOn();
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if two armors share an ID. The title lookup throws
	/// KeyNotFoundException if the equipped ID is not among AllArmors.
	/// </summary>
	public void LoadData()
	{
		GoldCount.text = InventorySystem.Instance.Gold.ToString();
		SelectedID = InventorySystem.Instance.EquippedArmor;

		ArmorSets = new Dictionary<int, Armors>();

		for (int i = 0; i < InventorySystem.Instance.AllArmors.Length; i++)
			ArmorSets.Add(InventorySystem.Instance.AllArmors[i].ID, InventorySystem.Instance.AllArmors[i]);

		CharacterTitle.text = ArmorSets[SelectedID].Name;


		// These run after SelectedID is set because both the buttons and runSwitch read it.
		SetupOptions();
		SetupCharacterButtons();
		UpdateCharacters();
	}

	public void VideoPlayed(VideoResults results)
	{
		// The reward only applies when the PlayMaker global ScreenState equals 1. For any other
		// value the call does nothing.
		int screenState = PlayMakerGlobals.Instance.Variables.GetFsmInt("ScreenState").Value;

		if (screenState == 1) // must check for video done here
		{
			if (results == VideoResults.Finished)
			{
				//reward Gold
				InventorySystem.Instance.Gold += VideoRewared;
				// The new balance is shown with grouping, so 1234 appears as 1,234, and it is
				// saved at once.
				GoldCount.text = InventorySystem.Instance.Gold.ToString("#,##0");
				SaveData();
			}

			if (results == VideoResults.Skipped)
			{
			}
		}
	}

	public void VideoFailed()
	{
		int screenState = PlayMakerGlobals.Instance.Variables.GetFsmInt("ScreenState").Value;

		if (screenState == 1) // must check for video done here
		{
			Debug.Log("video failed");
		}
	}


	/// <summary>
	/// Writes the level and price for all seven upgrades. UpdateButton refreshes a single one of
	/// these same rows.
	/// </summary>
	private void SetupOptions()
	{
		GoldLvl.text = "Lvl " + InventorySystem.Instance.CurrentGoldLevel.ToString();
		GoldPrice.text = InventorySystem.Instance.CurrentGoldCost.ToString("#,##0");

		HealthLvl.text = "Lvl " + InventorySystem.Instance.CurrentHealthLevel.ToString();
		HealthPrice.text = InventorySystem.Instance.CurrentHealthCost.ToString("#,##0");

		SpcLvl.text = "Lvl " + InventorySystem.Instance.CurrentSoulLevel.ToString();
		SpcPrice.text = InventorySystem.Instance.CurrentSoulCost.ToString("#,##0");

		MagnetLvl.text = "Lvl " + InventorySystem.Instance.CurrentMagnetLevel.ToString();
		MagnetPrice.text = InventorySystem.Instance.CurrentMagnetCost.ToString("#,##0");

		ShieldLvl.text = "Lvl " + InventorySystem.Instance.CurrentGodLevel.ToString();
		ShieldPrice.text = InventorySystem.Instance.CurrentGodCost.ToString("#,##0");

		ItemsLvl.text = "Lvl " + InventorySystem.Instance.CurrentItemLevel.ToString();
		ItemsPrice.text = InventorySystem.Instance.CurrentItemCost.ToString("#,##0");

		RunesLvl.text = "Lvl " + InventorySystem.Instance.CurrentRuneLevel.ToString();
		RunesPrice.text = InventorySystem.Instance.CurrentRuneCost.ToString("#,##0");
	}

	/// <summary>
	/// i selects the row: 1 gold, 2 health, 3 Spc (soul values), 4 magnet, 5 shield (God values), 6
	/// items and 7 runes. Any other value refreshes no row, but the gold total and the LOADNEWCHAR
	/// event still follow.
	/// </summary>
	public void UpdateButton(int i)
	{
		bool isHealth = false;

		switch (i)
		{
			case 1:
				GoldLvl.text = "Lvl " + InventorySystem.Instance.CurrentGoldLevel.ToString();
				GoldPrice.text = InventorySystem.Instance.CurrentGoldCost.ToString("#,##0");
				break;
			case 2:
				HealthLvl.text = "Lvl " + InventorySystem.Instance.CurrentHealthLevel.ToString();
				HealthPrice.text = InventorySystem.Instance.CurrentHealthCost.ToString("#,##0");
				isHealth = true;
				break;
			case 3:
				SpcLvl.text = "Lvl " + InventorySystem.Instance.CurrentSoulLevel.ToString();
				SpcPrice.text = InventorySystem.Instance.CurrentSoulCost.ToString("#,##0");
				isHealth = true;
				break;
			case 4:
				MagnetLvl.text = "Lvl " + InventorySystem.Instance.CurrentMagnetLevel.ToString();
				MagnetPrice.text = InventorySystem.Instance.CurrentMagnetCost.ToString("#,##0");
				break;
			case 5:
				ShieldLvl.text = "Lvl " + InventorySystem.Instance.CurrentGodLevel.ToString();
				ShieldPrice.text = InventorySystem.Instance.CurrentGodCost.ToString("#,##0");
				break;
			case 6:
				ItemsLvl.text = "Lvl " + InventorySystem.Instance.CurrentItemLevel.ToString();
				ItemsPrice.text = InventorySystem.Instance.CurrentItemCost.ToString("#,##0");
				break;
			case 7:
				RunesLvl.text = "Lvl " + InventorySystem.Instance.CurrentRuneLevel.ToString();
				RunesPrice.text = InventorySystem.Instance.CurrentRuneCost.ToString("#,##0");
				break;
		}

		GoldCount.text = InventorySystem.Instance.Gold.ToString();


		// LOADNEWCHAR goes to the GamePlayManager FSM after every row refresh, just as it does
		// after equipping or buying armor.
		GamePlayManager.SendEvent("LOADNEWCHAR");
	}

	public void UpdateCharacters()
	{
		// The coroutine is started by name, so the method has to keep the name runSwitch.
		StartCoroutine("runSwitch");
	}

	private IEnumerator runSwitch()
	{
		// The light shaft and sound start first, and the models are swapped only after the 0.25
		// second wait.
		LightShaft.Play();
		EventManager.Audio_PlayClip(16, AudioManager.AudioType.fx, 1);
		yield return new WaitForSeconds(0.25f);

		// All six models are hidden before one is shown. An ID outside 1 to 6 therefore leaves no
		// model visible, an empty description and the buy button showing.
		Character1.SetActive(false);
		Character2.SetActive(false);
		Character3.SetActive(false);
		Character4.SetActive(false);
		Character5.SetActive(false);
		Character6.SetActive(false);


		bool setChar = false;
		string desc = string.Empty;
		switch (SelectedID)
		{
			case 1:
				Character1.SetActive(true);
				// Ownership is read by array position, which assumes AllArmors holds ID n at index
				// n - 1.
				if (InventorySystem.Instance.AllArmors[0].Owned) setChar = true;
				desc = "Blinding Light of Devastation!";
				bgsprite.sprite = sp1;
				BonusText.text = string.Empty;
				break;
			case 2:
				Character2.SetActive(true);
				if (InventorySystem.Instance.AllArmors[1].Owned) setChar = true;
				desc = "Dracolich Assault!";
				bgsprite.sprite = sp2;
				BonusText.text = "+5% Score Bonus\n+5% Gold Bonus";
				break;
			case 3:
				Character3.SetActive(true);
				if (InventorySystem.Instance.AllArmors[2].Owned) setChar = true;
				desc = "Bone Cruncher!";
				bgsprite.sprite = sp3;
				BonusText.text = "+5% Score Bonus\n+10% Gold Bonus";
				break;
			case 4:
				Character4.SetActive(true);
				if (InventorySystem.Instance.AllArmors[3].Owned) setChar = true;
				desc = "Guardian Dragon!";
				bgsprite.sprite = sp4;
				BonusText.text = "+10% Score Bonus\n+5% Gold Bonus";
				break;
			case 5:
				Character5.SetActive(true);
				if (InventorySystem.Instance.AllArmors[4].Owned) setChar = true;
				desc = "Raven Rampage!";
				bgsprite.sprite = sp5;
				BonusText.text = "+10% Score Bonus\n+10% Gold Bonus";
				break;
			case 6:
				Character6.SetActive(true);
				if (InventorySystem.Instance.AllArmors[5].Owned) setChar = true;
				desc = "Daimyo Assault!";
				bgsprite.sprite = sp6;
				BonusText.text = "+10% Score Bonus\n+20% Gold Bonus";
				break;
		}

		DescText.text = desc;


		// An owned armor is equipped at once through SetID, which also redraws the buttons. An
		// unowned one only brings up the buy button.
		if (setChar)
		{
			SetID();
			GamePlayManager.SendEvent("LOADNEWCHAR");
			BuyButton.SetActive(false);
			OwnedButton.SetActive(true);
		}
		else
		{
			BuyButton.SetActive(true);
			OwnedButton.SetActive(false);
		}
	}

	public void SetupCharacterButtons()
	{
		//setup buttons by id

		Armors[] tmp = InventorySystem.Instance.AllArmors;
		// Array positions 0 to 5 map to Char01 to Char06, and any further armors get no button. A
		// button is marked selected when its armor ID equals SelectedID.
		for (int i = 0; i < tmp.Length; i++)
		{
			bool isSelected = tmp[i].ID == SelectedID;

			switch (i)
			{
				case 0:
					Char01.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
				case 1:
					Char02.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
				case 2:
					Char03.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
				case 3:
					Char04.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
				case 4:
					Char05.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
				case 5:
					Char06.GetComponent<ShopArmorButton>().InitButton(tmp[i].Name, tmp[i].Cost.ToString("#,##0"), isSelected, tmp[i].Owned);
					break;
			}
		}
	}

	/// <summary>
	/// Needs ArmorSets from LoadData. An unknown id throws KeyNotFoundException before SelectedID
	/// changes.
	/// </summary>
	public void SetCharacter(int id)
	{
		CharacterTitle.text = ArmorSets[id].Name;
		SelectedID = id;

		UpdateCharacters();
	}

	public void CloseWindow()
	{
		// The exit animation starts right away. WaitForChange then saves, waits 0.35 seconds and
		// only after that switches screens.
		gameObject.GetComponent<Animator>().SetTrigger("introExit");
		CamsOn();

		StartCoroutine("WaitForChange");
	}

	private IEnumerator WaitForChange()
	{
		
		SaveData();
		yield return new WaitForSeconds(0.35f);
		Change();
	}

	public void Change()
	{
		// Clearing inUI lets CamsOff hide the cameras again the next time it is called.
		inUI = false;
		ScreenManager.Switch(0); //main menu
	}

	public void MoreGold()
	{
		gameObject.GetComponent<Animator>().SetTrigger("goldintro");
	}

	public void ExitGold()
	{
		gameObject.GetComponent<Animator>().SetTrigger("goldExit");
	}

	public void SetID()
	{
		// Equipping changes InventorySystem only. Saving happens separately through SaveData.
		InventorySystem.Instance.EquippedArmor = SelectedID;
		SetupCharacterButtons();
	}

	public void SaveData()
	{
		DataManager.Instance.SaveData(2);
	}

	public void CamsOn()
	{
		if (cam1 != null)
			cam1.SetActive(true);

		if (cam2 != null)
			cam2.SetActive(true);
	}


	public void CamsOff()
	{
		if (inUI == false)
		{
			inUI = true;
			cam1.SetActive(false);
			cam2.SetActive(false);
		}
	}


	//armor tab
	public void BuyArmor()
	{
		// A balance equal to the cost is enough, so with 500 gold and a cost of 500 the purchase
		// goes through.
		int cost = ArmorSets[SelectedID].Cost;

		if (InventorySystem.Instance.Gold >= cost)
		{
			// After PurchaseArmor, Gold is read back from InventorySystem for the label and for
			// MainGoldUpdate, and then the data is saved.
			InventorySystem.Instance.PurchaseArmor(SelectedID, true);

			SetID();
			BuyButton.SetActive(false);
			OwnedButton.SetActive(true);
			EventManager.Audio_PlayClip(4, AudioManager.AudioType.fx, 1);
			GoldCount.text = InventorySystem.Instance.Gold.ToString("#,##0");
			GamePlayManager.SendEvent("LOADNEWCHAR");

			MainGoldUpdate.UpdateGold(InventorySystem.Instance.Gold);

			SaveData();
		}
		else
		{
			// With too little gold, the gold modal opens instead of a purchase.
			GoldModal.Instance.ShowModal(true);
		}
	}


	/// <summary>
	/// The SKU string is passed unchanged to PurchaseManager.
	/// </summary>
	public void BuyGold(string SKU)
	{
		PurchaseManager.Instance.BuyGold(SKU);
	}
}
