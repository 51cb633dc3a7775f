/*
 * Drives the end-of-run continue screen: on enable it subscribes to ad and gold-modal events,
 * stops audio loops, hides the top bar and fills the title, description and prices from
 * ActiveRunData. The player can continue with a one-time video or by paying gold. Payment takes
 * gold from the pouch (InventorySystem) before run-collected gold and then raises the next price;
 * too little gold opens GoldModal. Video callbacks act only while the PlayMaker global ScreenState
 * is 6, and OnDisable removes every handler OnEnable adds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndChoiceScripts : MonoBehaviour {

	public Button VideoBtn;
	public Button GoldBtn;
	public Text GoldText;
	public Text remainingText;
	public Text Title;
	public Text Desc;

	public Text GoldRemaining;

	/// <summary>
	/// Set true one second after the video button is shown; WatchVideo ignores taps until then.
	/// </summary>
	bool videoready;
	bool didpurchase;

	public bool enoughGold;
	public bool inBuy;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable() {
		videoready = false;
		AdManager.OnVideoCompleted += VideoPlayed;
		AdManager.OnVideoFail += VideoFailed;
		GoldModal.ModalChanged += ModalClosed;
		AudioManager.Instance.StopAllLoops();
		DataManager.Instance.CloseTopBar();
		InitButtons();
		AudioLoader.Instance.PlayFX(18);
	}
	
	/// <summary>
	/// These events are static, so unsubscribing stops them from calling this component while it is
	/// disabled.
	/// </summary>
	void OnDisable() {
		AdManager.OnVideoCompleted -= VideoPlayed;
		AdManager.OnVideoFail -= VideoFailed;
		GoldModal.ModalChanged -= ModalClosed;

	}

	IEnumerator setvideoready() {
		yield return new WaitForSeconds(1);
		videoready = true;
	}


	void InitButtons() {
		if (ActiveRunData.Instance.UsedVideo) {
			VideoBtn.interactable = false;
			VideoBtn.gameObject.SetActive(false);
		} else {
			VideoBtn.gameObject.SetActive(true);
			VideoBtn.interactable = true;
			StartCoroutine("setvideoready");
		}

		// Three or more runes shows crypt messages; for example, RuneCount 4 gives "Only 2 more
		// runes remain". Fewer than three falls back to villager messages, chosen by whether more
		// than one villager was saved.
		if (ActiveRunData.Instance.RuneCount >= 3) {
			if (ActiveRunData.Instance.RuneCount == 6) {
				Title.text = "Almost there...";
				Desc.text = "You have all six runes! Enter the crypt to get your loot!";
			}
			else {
				int x = 6 - ActiveRunData.Instance.RuneCount;
				Title.text = "The crypt awaits...";
				Desc.text = "Only " + x.ToString() + " more runes remain, don't quit now!";
			}
		}
		else { 
			if (ActiveRunData.Instance.VillagersSaved <= 1) {
				Title.text = "The villagers are counting on you!";
				Desc.text = "They are right around the corner, don't let them down and get back in the fight!";
			}
			else {
				Title.text = "Battle On!";
				Desc.text = "You didn't save them all ... More villagers need saving, and more loot is out there. Go get them!";
			}
		}
		GoldText.text = ActiveRunData.Instance.CurrentEndGold.ToString() + " Gold";
		// Shows total spendable gold, pouch plus run-collected, with thousands separators.
		GoldRemaining.text = (ActiveRunData.Instance.GoldCollected + InventorySystem.Instance.Gold).ToString("#,##0");

	}

	public void VideoPlayed(VideoResults results) {
		// Results arrive through a static event, so they are ignored unless ScreenState is 6;
		// Shown hides the button and ends the pause, and Skipped resumes it.
		if (PlayMakerGlobals.Instance.Variables.GetFsmInt("ScreenState").Value == 6) {
			if (results == VideoResults.Shown) {
				VideoBtn.interactable = false;
				VideoBtn.gameObject.SetActive(false);
				DataManager.Instance.OpenTopBar();
				DataManager.Instance.StopEndPause();
				
			}
			if (results == VideoResults.Skipped)
			{
				DataManager.Instance.ResumeEndPause();
				
			}
		}
	}

	public void VideoFailed() {
		GeneralModal.Instance.ShowModal("Sorry there are no more ads right now, Try again later");
		// resumeend unsubscribes itself, so it runs once per failure.
		GeneralModal.ClosedModal += resumeend;
	}

	void resumeend() {
		GeneralModal.ClosedModal -= resumeend;
		VideoBtn.interactable = false;
		VideoBtn.gameObject.SetActive(false);
		if (PlayMakerGlobals.Instance.Variables.GetFsmInt("ScreenState").Value == 6) {
			DataManager.Instance.ResumeEndPause();
		}
	}

	public void BuyContinue() {
		enoughGold = false;
		inBuy = true;
		DataManager.Instance.StartEndPause();
		if ((InventorySystem.Instance.Gold + ActiveRunData.Instance.GoldCollected) >= ActiveRunData.Instance.CurrentEndGold) {
			//take the gold from the current pouch before the run stats.
			int gvalue = ActiveRunData.Instance.CurrentEndGold;
			if (InventorySystem.Instance.Gold >= gvalue) {
				InventorySystem.Instance.Gold -= ActiveRunData.Instance.CurrentEndGold;
			} else {
				// Example: price 100, pouch 30, collected 200; gvalue becomes 70, the pouch goes
				// to 0 and collected drops to 130.
				gvalue -= InventorySystem.Instance.Gold;
				// now pull the rest from the collect gold
				// zero the pouch
				InventorySystem.Instance.Gold = 0;
				ActiveRunData.Instance.GoldCollected -= gvalue;
				DataManager.Instance.SetGold();

			}
			// got the gold now increase the price
			float newCost = ActiveRunData.Instance.CurrentEndGold * ActiveRunData.Instance.EndGoldInc;
			// The price is multiplied by EndGoldInc and rounded to an int; for example, 100 × 1.5
			// becomes 150.
			ActiveRunData.Instance.CurrentEndGold = Mathf.RoundToInt(newCost);
			//now initiate to leave pause....
			didpurchase = true;
			DataManager.Instance.StopEndPause();

		} else {
			//need to open the need more gold modal
			int remaining = ActiveRunData.Instance.CurrentEndGold - (InventorySystem.Instance.Gold + ActiveRunData.Instance.GoldCollected);
			// The shortfall is the price minus pouch and collected gold combined.
			remainingText.text = "Only " + remaining.ToString() + " to continue!";
			// endpause stays true until ModalClosed receives show false.
			DataManager.Instance.endpause = true;
			GoldModal.Instance.ShowModal(true);
		}
		inBuy = false;
	}

	public void BuyGold() {
		DataManager.Instance.StartEndPause();
		//need to open the need more gold modal
		DataManager.Instance.endpause = true;
		GoldModal.Instance.ShowModal(true);
	}

	public void WatchVideo() {
		if (!ActiveRunData.Instance.UsedVideo) {
			// The video starts only after the one-second delay has set videoready; once UsedVideo
			// is set, the button is hidden instead.
			if (videoready) {
				DataManager.Instance.StartEndPause();
				ActiveRunData.Instance.UsedVideo = true;
				AdManager.Instance.Playvideo();
			}
		}
		else {
			VideoBtn.interactable = false;
			VideoBtn.gameObject.SetActive(false);
		}
	}

	public void ModalClosed(bool show) {
		if (!show) {
			DataManager.Instance.endpause = false;
		}
	}

	public void CloseGold() {
		GetComponent<Animator>().SetTrigger("backtoIntro");
		DataManager.Instance.ResumeEndPause();

	}
}
