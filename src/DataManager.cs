/*
 * Acts as a central scene hub that loads or creates the game's saved state, tracks the active
 * run's statistics and drives the in-run interface. On start it either loads existing ES2 save
 * files or, when History.jo or Inventory.jo is missing, seeds everything from the StartingData
 * resource and writes fresh files. Other objects reach it through the static Instance, CurrentRun,
 * MyInventory and AllAchievements fields, which are assigned in Awake and Start. Gameplay events
 * go into CurrentRun, while coroutines animate the soul meter, fades, the end-of-run countdown and
 * pause resumption. SaveData(int) persists chosen subsets of state by a numeric code.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml.Serialization;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Instance wired up in the scene; Awake copies it into the static CurrentRun, which static
	/// callbacks use.
	/// </summary>
	public ActiveRunData CURRENTRUN;
	public static ActiveRunData CurrentRun;

	public RunHistory ALLRUNS;

	/// <summary>
	/// Copied into the static MyInventory in Start, before InitData runs and needs it.
	/// </summary>
	public InventorySystem INVSYS;
	public static InventorySystem MyInventory;

	public AchievementManager ACHIEV;
	public static AchievementManager AllAchievements;

	public static DataManager Instance;

	public bool firstrun;
	public bool CanGetBonus;
	/// <summary>
	/// Counts finished runs toward the ad and bonus thresholds; it is persisted under the
	/// currentrun tag and reset to 0 whenever an ad is shown.
	/// </summary>
	int CurrentRunCount;
	public bool inSave;
	public bool AutoLogin;
	public bool Purchased;
	public bool ShowedArmor, ShowedUpgrade;
	/// <summary>
	/// An ad is shown once CurrentRunCount reaches this value, so with 9 it comes on the ninth
	/// finished run since the last reset.
	/// </summary>
	int ShowAdAt = 9;

	StringBuilder GUpdateTxt;

	public PlayMakerFSM GamePlayManager;

	public Text IdleHighSore;
	public Text CountDownText;
	public GameObject PauseMenu;

	public Text ScoreText;
	/// <summary>
	/// The second slot is overwritten with the formatted score and both are joined, so a score of
	/// 12345 reads "Score   12,345".
	/// </summary>
	string[] scores = new string[]{"Score   ", "0"};
	
	public Text BonusText;
	public bool hasmultiplier = false;
	
	public Slider SoulMeter;
	
	public Animator BattleUI;
	
	public Text GoldText, GoldText2;
	public Button SpcButton, RuneButton;
	public Image FadeToBlack, EndPrisaliaHead;

	public int RuneCount;
	
	public bool FBDidInit;
	
	public GameObject BonusPanel, Questwindow;
	
	public Camera BGCam, MainCam;

	public GameObject MainCamObject;
	
	public bool showAch;

	public Camera UICam;
	
	public Animator TopBar;
	
	public bool endpause = false;
	public bool BattleActive = false;
	
	public Button WatchAd;
	
	public bool MadeAQWLink;

	private SmoothFollow follow;

	public Dictionary<int, String> EnemyNames;

	//youtube link
	public IYoutubeDelegate youtube;

	StartingData _d;
	/// <summary>
	/// Assigning this also rebuilds the ID-to-definition lookup used by GetEnemyPoints;
	/// Dictionary.Add throws if two enemies share an ID.
	/// </summary>
	public StartingData AllStartingData
	{
		get { return _d; }
		set
		{
			enemylist = new Dictionary<int, EnemyScriptDefinition> ();
			foreach (EnemyScriptDefinition enemy in value.Enemies) {
				enemylist.Add (enemy.ID, enemy);
			}
			_d = value;
		}
	}
	private Dictionary<int, EnemyScriptDefinition> enemylist;
	/// <summary>
	/// Throws if the ID is unknown, or if AllStartingData has never been assigned, since the lookup
	/// is only created by that setter.
	/// </summary>
	public int GetEnemyPoints (int id)
	{
		
		return enemylist [id].Points;
	}

	/// <summary>
	/// Start runs after every Awake, so the static fields set in Awake are already available to
	/// InitData.
	/// </summary>
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GUpdateTxt = new StringBuilder();

		// Scales the display to 85% of the current resolution in both axes, so 1920x1080 becomes
		// 1632x918.
		int w = (int)(Screen.currentResolution.width * .85f);
		int h = (int)(Screen.currentResolution.height * .85f);

		Screen.SetResolution(w, h, true);

		youtube.MPMoviePlaybackStateCallback += YoutubeCallback;

		MyInventory = INVSYS;

		AllAchievements = ACHIEV;

		MainCamObject = MainCam.gameObject;
		
		follow = MainCamObject.GetComponent<SmoothFollow>();

		// Copied from FirstLoadCheck at startup; later changes there are not picked up.
		this.FBDidInit = FirstLoadCheck.Instance.FBDidInit;

		this.InitData();
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Publishes the static references early so other components can use CurrentRun and Instance in
	/// their own Start.
	/// </summary>
	void Awake ()
	{
		CurrentRun = CURRENTRUN;
		Instance = this;
	}
	
	/// <summary>
	/// Clears the flag first so Pause always takes its pausing branch, whatever the earlier state
	/// was.
	/// </summary>
	public void ButtonPause ()
	{
		ispaused = false;
		this.Pause ();
	}
	
	/// <summary>
	/// Toggles between paused and resuming; resuming is not immediate but goes through the
	/// three-step unpause countdown.
	/// </summary>
	public void Pause ()
	{
		// paused
		if (!ispaused) {
			this.CountDownText.enabled = false;
			ispaused = true;
			
			pauserun (true);
			
			if (AchievementManager.Instance.HasAch) {
				this.Questwindow.SetActive (true);
			}
			// Time scale is made tiny rather than zero; unpause depends on this value to time its
			// countdown.
			Time.timeScale = 0.00000001f;
			this.CountDownText.text = string.Empty;
			PauseMenu.SetActive (true);
			// Stops a resume countdown that may still be running, so pausing mid-countdown does
			// not restart play.
			StopCoroutine ("unpause");
		} else {
			// unpause
			ispaused = false;
			this.Questwindow.SetActive (false);
			PauseMenu.SetActive (false);
			StartCoroutine ("unpause");
		}
	}
	
	/// <summary>
	/// Each wait is one second multiplied by the time scale, and scaled time runs at that same
	/// factor, so every step lasts about one real second while the game stays nearly frozen.
	/// </summary>
	IEnumerator unpause ()
	{
		this.CountDownText.enabled = true;
		this.CountDownText.text = "3";
		yield return new WaitForSeconds (1f * Time.timeScale);
		this.CountDownText.text = "2";
		yield return new WaitForSeconds (1f * Time.timeScale);
		this.CountDownText.text = "1";
		yield return new WaitForSeconds (1f * Time.timeScale);
		this.CountDownText.enabled = false;
		// Only after the countdown is normal speed restored and the run's pause period closed.
		Time.timeScale = 1f;
		
		pauserun (false);
	}
	bool ispaused = false;
	
	public void SetBattleActive (bool b)
	{
		BattleActive = b;
	}
	
	/// <summary>
	/// Takes the load path only when both History.jo and Inventory.jo exist; otherwise the
	/// first-install coroutine builds and saves defaults instead.
	/// </summary>
	public void InitData ()
	{
		Debug.Log (Application.persistentDataPath);
		this.EnemyNames = new Dictionary<int, string> ();
		if(ES2.Exists("History.jo") && ES2.Exists("Inventory.jo")) {
			MyInventory.InitInventory(ES2.Load<Inventory>("Inventory.jo"), false);
			RunHistory.Instance.InitData(ES2.Load<RunHistory>("History.jo"));
			StartingData d = (StartingData)Resources.Load("StartingData");

			AllStartingData = d;

			#region LOAD ALL ENEMY POINR DATA
			// Copies each enemy's saved points from the run history into the current run, so point
			// values carry over between sessions.
			for (int i = 0; i < RunHistory.Instance.Enemies.EnemyCollection.Count; i++) {
				CurrentRun.AddEnemy(new RunEnemy{ ID = RunHistory.Instance.Enemies.EnemyCollection[i].ID, Points = RunHistory.Instance.Enemies.EnemyCollection[i].Points });
			}
			#endregion
			#region LOAD OR CREATE OPTIONS
			if (ES2.Exists("Options.jo")) {
				OptionsManager.Instance.LoadOptions(ES2.Load<Options>("Options.jo"));
			} else {
				Options o = new Options();
				ES2.Save(o, "Options.jo");
				OptionsManager.Instance.LoadOptions(o);
			}
			#endregion
			#region LOAD OR CREATE LOOT
			if (ES2.Exists("Loot.jo")) {
				LootItems.Instance.LoadTable(ES2.Load<LootCollection>("Loot.jo"));
			} else {
				LootItems.Instance.InitTable();
				ES2.Save(LootItems.Instance.ReturnCollection(), "Loot.jo");
			}
			#endregion
			
			
			// Names always come from StartingData, not the save, so renamed enemies show their new
			// names.
			for (int i = 0; i < d.Enemies.Length; i++) {
				this.EnemyNames.Add (d.Enemies [i].ID, d.Enemies [i].Name);
			}
			#region LOAD OR CREATE RUN COUNT
			// Each LOAD OR CREATE block below follows one pattern: read the tagged value if
			// present, otherwise write the field's current default so later loads find it.
			if (ES2.Exists("Misc.jo?tag=runes")) {
				RuneCount = ES2.Load<int>("Misc.jo?tag=runes");
			} else {
				ES2.Save(RuneCount, "Misc.jo?tag=runes");
			}
			#endregion
			#region LOAD OR CREATE AUTOLOGIN
			if (ES2.Exists("Misc.jo?tag=autologin")) {
				AutoLogin = ES2.Load<bool>("Misc.jo?tag=autologin");
			} else {
				ES2.Save(false, "Misc.jo?tag=autologin");
			}
			#endregion
			#region LOAD OR CREATE PURCHASED
			if (ES2.Exists("Misc.jo?tag=purchased")) {
				Purchased = ES2.Load<bool>("Misc.jo?tag=purchased");
			} else {
				ES2.Save(false, "Misc.jo?tag=purchased");
			}
			#endregion
			#region LOAD OR CREATE CURRENT RUN
			if (ES2.Exists("Misc.jo?tag=currentrun")) {
				CurrentRunCount = ES2.Load<int>("Misc.jo?tag=currentrun");
			} else {
				ES2.Save(CurrentRunCount, "Misc.jo?tag=currentrun");
			}
			#endregion
			#region LOAD OR CREATE MULTIPLIER
			if (ES2.Exists("Misc.jo?tag=multiplier")) {
				hasmultiplier = ES2.Load<bool>("Misc.jo?tag=multiplier");
			} else {
				ES2.Save(hasmultiplier, "Misc.jo?tag=multiplier");
			}
			#endregion
			
			#region LOAD OR CREATE LASTBONUS
			if (ES2.Exists("Misc.jo?tag=lastbonus")) {
				// The stored value is a DateTime tick count from the last claimed bonus; 0 means
				// no bonus was ever claimed.
				long t = ES2.Load<long>("Misc.jo?tag=lastbonus");
				if (t == 0) {
					CanGetBonus = true;
				} else {
					TimeSpan s = new TimeSpan(System.DateTime.Now.Ticks - t);
					// TimeSpan.Days counts whole days, so a bonus claimed 23 hours ago gives 0 and
					// stays locked, while 25 hours gives 1 and unlocks it.
					CanGetBonus = s.Days >= 1;
				}
			} else {
				ES2.Save(0L, "Misc.jo?tag=lastbonus");
				CanGetBonus = true;
			}
			#endregion
			#region LOAD OR CREATE ACHIEVEMENTS
			if (ES2.Exists("Achievements.jo")) {
				AchievementList alist = ES2.Load<AchievementList>("Achievements.jo");
				// Copies the loaded list into a new array before handing it to
				// AchievementManager.Init.
				var acc = new Achievements[alist.MyList.Length];
				for (int i = 0; i < alist.MyList.Length; i++) {
					acc[i] = alist.MyList[i];
				}
				AchievementManager.Instance.Init(acc);
			} else {
				// Missing achievements are seeded from StartingData and written out before
				// initialising the manager.
				var ac = new AchievementList{ MyList = d.MyAchievements };
				ES2.Save(ac, "Achievements.jo");
				
				var acc = new Achievements[ac.MyList.Length];
				for (int i = 0; i < ac.MyList.Length; i++) {
					acc[i] = ac.MyList[i];
				}

				AchievementManager.Instance.Init(acc);
			}
			#endregion
			#region LOAD OR CREATE SHOWARMOR
			if (ES2.Exists("Misc.jo?tag=showarmor")) {
				ShowedArmor = ES2.Load<bool>("Misc.jo?tag=showarmor");
			} else {
				ES2.Save(false, "Misc.jo?tag=showarmor");
				ShowedArmor = false;
			}
			#endregion
			#region LOAD OR CREATE SHOWUPGRADE
			if (ES2.Exists("Misc.jo?tag=showupgrade")) {
				ShowedUpgrade = ES2.Load<bool>("Misc.jo?tag=showupgrade");
			} else {
				ES2.Save(false, "Misc.jo?tag=showupgrade");
				ShowedUpgrade = false;
			}
			#endregion
			#region LOAD OR CREATE AQW
			if (ES2.Exists("Misc.jo?tag=aqw")) {
				this.MadeAQWLink = ES2.Load<bool>("Misc.jo?tag=aqw");
			} else {
				ES2.Save(false, "Misc.jo?tag=aqw");
				MadeAQWLink = false;
			}
			#endregion

			// The saved auto-login preference triggers a leaderboard login right after loading.
			if (AutoLogin) {
				LeaderBoards.Instance.login();
			}
			// Set true on this path; SaveNewInit sets it false, which makes FinishedRun start
			// SetACH.
			this.showAch = true;
		} else {
			StartCoroutine("SaveNewInit");
		}

		
	}
	
	/// <summary>
	/// Builds a fresh state from StartingData, then writes each save file in its own frame to
	/// spread the disk work across frames.
	/// </summary>
	IEnumerator SaveNewInit() {
		EnemyNames = new Dictionary<int, string>();
		showAch = false;
		StartingData d = (StartingData)Resources.Load("StartingData");
		AllStartingData = d;
		// Fills the starting inventory's armor list and a new pet-set table before the inventory
		// system takes it.
		d.Inventory.AllArmors = d.Armors;
		d.Inventory.PetSets = new System.Collections.Hashtable();
		MyInventory.InitInventory(d.Inventory, false);
		var alist = new AchievementList{MyList = d.MyAchievements};
		// Starts the run's enemy tally at zero before each starting enemy is registered with its
		// base points.
		CurrentRun.Enemies = new RunEnemyCollection();
		CurrentRun.Enemies.TotalKills = 0;
		CurrentRun.Enemies.TotalPoints = 0;
		CurrentRun.Enemies.TotalSpawns = 0;
		
		for (int i=0; i<d.Enemies.Length; i++) {
			CurrentRun.AddEnemy(new RunEnemy{ID = d.Enemies[i].ID, Points = d.Enemies[i].Points});
			EnemyNames.Add(d.Enemies[i].ID, d.Enemies[i].Name);
		}
		
		Options o = new Options();
		OptionsManager.Instance.LoadOptions(o);
		
		// Registers the current run with the history by reference before History.jo is written, so
		// the first saved history includes it.
		RunHistory.Instance.AddRunData(ref CurrentRun);
		
		LootItems.Instance.InitTable();
		ES2.Save(alist, "Achievements.jo");
		var acc = new Achievements[alist.MyList.Length];
		for (int i = 0; i < alist.MyList.Length; i++) {
			acc[i] = alist.MyList[i];
		}
		AchievementManager.Instance.Init(acc);

		yield return null;
		// History and inventory are written here, after the in-memory setup, so a later InitData
		// finds both files and takes the load path.
		ES2.Save(RunHistory.Instance, "History.jo");
		
		yield return null;
		ES2.Save(MyInventory.ReturnInventory(), "Inventory.jo");
		
		yield return null;
		ES2.Save(o, "Options.jo");
		
		yield return null;
		ES2.Save(LootItems.Instance.ReturnCollection(), "Loot.jo");
		
		yield return null;
		ES2.Save(false, "Misc.jo?tag=aqw");
		ES2.Save(RuneCount, "Misc.jo?tag=runes");
		ES2.Save(false, "Misc.jo?tag=autologin");
		ES2.Save(false, "Misc.jo?tag=purchased");
		ES2.Save(CurrentRunCount, "Misc.jo?tag=currentrun");
		ES2.Save(hasmultiplier, "Misc.jo?tag=multiplier");
		ES2.Save(false, "Misc.jo?tag=showarmor");
		ES2.Save(false, "Misc.jo?tag=showupgrade");

		ShowedArmor = false;
		ShowedUpgrade = false;
		CanGetBonus = true;
		MadeAQWLink = false;

		// A zero bonus timestamp matches what the load path reads as a bonus that can be claimed.
		ES2.Save(0L, "Misc.jo?tag=lastbonus");

		// Marks a newly created save; FinishedRun uses it to offer the bonus panel once, on the
		// fifth run.
		firstrun = true;
	}


	/// <summary>
	/// Runs the save as a coroutine; inSave stays true until that coroutine reaches its end.
	/// </summary>
	public void SaveData (int savetype)
	{
		StartCoroutine ("_savedata", savetype);
	}

	/// <summary>
	/// Codes: 0 saves most state, 1 history and counters, 2 inventory, 3 loot, 4 options, 5
	/// auto-login, 6 claims the daily bonus, 7 achievements; any other code saves only the two
	/// shown flags.
	/// </summary>
	IEnumerator _savedata (int savetype)
	{
		inSave = true;
		// The armor and upgrade flags are written for every code before the switch.
		ES2.Save (ShowedArmor, "Misc.jo?tag=showarmor");
		ES2.Save (ShowedUpgrade, "Misc.jo?tag=showupgrade");
		switch (savetype) {
		case 0:

			ES2.Save (RunHistory.Instance, "History.jo");
			yield return null;

			ES2.Save (MyInventory.ReturnInventory (), "Inventory.jo");
			yield return null;

			ES2.Save (LootItems.Instance.ReturnCollection (), "Loot.jo");
			yield return null;

			ES2.Save (RuneCount, "Misc.jo?tag=runes");
			yield return null;

			ES2.Save (false, "Misc.jo?tag=purchased");
			yield return null;

			ES2.Save (CurrentRunCount, "Misc.jo?tag=currentrun");
			yield return null;

			ES2.Save (AchievementManager.Instance.ReturnSaveList (), "Achievements.jo");
			
			break;
		case 1:
			ES2.Save (RunHistory.Instance, "History.jo");
			yield return null;

			ES2.Save (RuneCount, "Misc.jo?tag=runes");
			yield return null;

			ES2.Save (false, "Misc.jo?tag=purchased");
			yield return null;

			ES2.Save (CurrentRunCount, "Misc.jo?tag=currentrun");
			break;
		case 2:
			ES2.Save (MyInventory.ReturnInventory (), "Inventory.jo");
			break;
		case 3:
			ES2.Save (LootItems.Instance.ReturnCollection (), "Loot.jo");
			break;
		case 4:
			ES2.Save (OptionsManager.Instance.ReturnOptions (), "Options.jo");
			break;
		case 5:
			ES2.Save (AutoLogin, "Misc.jo?tag=autologin");
			break;
		case 6:
			CanGetBonus = false;
			// Stores the claim time in ticks and locks the bonus; InitData unlocks it again once a
			// full day has passed.
			ES2.Save (System.DateTime.Now.Ticks, "Misc.jo?tag=lastbonus");
			ES2.Save (MyInventory.ReturnInventory (), "Inventory.jo");
			break;
		case 7:
			ES2.Save (AchievementManager.Instance.ReturnSaveList (), "Achievements.jo");
			break;
		}
		inSave = false;
		yield return null;
	}
	
	public void pressedButton (int buttontype)
	{
		PressedButton (buttontype);
	}
	
	/// <summary>
	/// Codes 0, 1 and 2 count jumps, attacks and specials on the current run; any other code is
	/// ignored.
	/// </summary>
	public static void PressedButton (int buttontype)
	{
		switch (buttontype) {
		case 0:
			CurrentRun.JumpsPressed++;
			break;
		case 1:
			CurrentRun.AttacksPressed++;
			break;
		case 2:
			CurrentRun.SpecialsUsed++;
			break;
		}
	}
	
	public void HitsRecieved ()
	{
		CurrentRun.AddHit ();
	}
	
	/// <summary>
	/// Code 0 adds a soul and refreshes the meter, 1 adds gold with a flash and text update, 2 only
	/// logs; other codes do nothing.
	/// </summary>
	public static void ItemRecieved (int itemtype)
	{
		switch (itemtype) {
		case 0:
			CurrentRun.SoulsCollected++;
			DataManager.Instance.UpdateMeter ();
			break;
		case 1:
			CurrentRun.GoldCollected++;
			DataManager.Instance.TopBar.SetTrigger ("goldflash");
			DataManager.Instance.SetGold ();
			break;
		case 2:
			Debug.Log ("collected heart peice");
			break;
		}
	}
	
	public static void EnemySpawn (int i)
	{
		CurrentRun.AddEnemySpawn (i);
	}
	
	public static void EnemyKill (int i)
	{
		CurrentRun.AddEnemyKill (i);
	}
	
	public void RESTART ()
	{
		this.SpcButton.interactable = false;
		this.RuneButton.interactable = false;
		CurrentRun.ResetAll (0);
	}
	
	public void startrun ()
	{
		// Caches the character's PlayMaker FSM, read from the Char variable of the gameplay FSM;
		// JumpButton needs it to check the InSpecial flag.
		charfsm = this.GamePlayManager.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("Char").Value.GetComponent<PlayMakerFSM>();
		SpcButton.interactable = false;
		RuneButton.interactable = false;
		CurrentRun.StartRun ();
		SetGold ();
	}
	
	public void endrun (float dist)
	{
		AudioManager.Instance.StopAllLoops ();
		// The run result is half the distance, rounded; a distance of 301.2 gives 150.6 and a
		// result of 151.
		int result = Mathf.RoundToInt (dist * 0.5f);
		this.SoulMeter.value = 0f;
		this.RuneButton.interactable = false;
		RuneCollection.Instance.Reset ();
		this.SpcButton.interactable = false;
		this.RuneButton.interactable = false;
		this.WatchAd.interactable = true;
		CurrentRun.EndRun (result);
	}
	
	public void pauserun(bool pause) {
		if(pause) {
			CurrentRun.StartPause ();
		} else {
			CurrentRun.EndPause ();
		}
	}
	
	/// <summary>
	/// Spending souls always clears the whole count to zero; scount is not read.
	/// </summary>
	public void UseSouls (int scount)
	{
		CurrentRun.SoulsCollected = 0;
		SpcButton.interactable = false;
		UpdateMeter ();
	}
	
	/// <summary>
	/// Resets the other trigger first so only the shield or the magnet animation fires.
	/// </summary>
	public void TriggerItem (bool isShield)
	{
		if (isShield) {
			TopBar.ResetTrigger ("magnet");
			TopBar.SetTrigger ("shield");
		} else {
			TopBar.ResetTrigger ("shield");
			TopBar.SetTrigger ("magnet");
		}
	}

	PlayMakerFSM charfsm;
	
	/// <summary>
	/// Fifteen souls fill the meter: 9 souls gives a target of 0.6 and the button stays off, while
	/// 15 or more caps at 1, enables the special button and starts the spc sound loop.
	/// </summary>
	public void UpdateMeter ()
	{
		
		if(CurrentRun.SoulsCollected < 15) {
			SpcButton.interactable = false;
		}
		var target = CurrentRun.SoulsCollected < 15 ? CurrentRun.SoulsCollected / 15f : 1f;
		if (target >= 1f) {
			SpcButton.interactable = true;
			StartSPCLoop ();
		} else {
			SpcButton.interactable = false;
			EndLoops ("spc");
		}
		// Any running meter animation is stopped first so only one lerp writes the slider at a
		// time.
		StopCoroutine ("animateMeter");
		StartCoroutine ("animateMeter", target);
	}
	
	/// <summary>
	/// Lerps the slider from its present value to the target over 0.25 seconds of scaled time.
	/// </summary>
	IEnumerator animateMeter (float val)
	{
		float t = 0f;
		var timetoend = 0.25f;
		var startval = this.SoulMeter.value;
		while (t <= timetoend) {
			var d = t / timetoend;
			var newval = Mathf.Lerp (startval, val, d);
			SoulMeter.value = newval;
			t += Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// During a run it shows run gold as "x 1,234" in GoldText; outside a run it shows inventory
	/// gold in GoldText2.
	/// </summary>
	public void SetGold ()
	{
		if (GUpdateTxt == null) {
			GUpdateTxt = new StringBuilder ();
		}
		// Clears the reused builder so the text does not grow between calls.
		GUpdateTxt.Length = 0;
		if (DataManager.CurrentRun.Equals (null)) {
			StartCoroutine ("_setgold");
		} else {
			if (ActiveRunData.Instance.InRun) {
				GUpdateTxt.Append ("x ");
				GUpdateTxt.Append (CurrentRun.GoldCollected.ToString ("#,##0"));
				GoldText.text = GUpdateTxt.ToString ();
			} else {
				GoldText2.text = InventorySystem.Instance.Gold.ToString ("#,##0");
			}
		}
	}
	
	IEnumerator _setgold ()
	{
		while (DataManager.CurrentRun == null) {
			yield return null;
		}
		if (ActiveRunData.Instance.InRun) {
			GUpdateTxt.Append ("x ");
			GUpdateTxt.Append (CurrentRun.GoldCollected.ToString ("#,##0"));
			GoldText.text = GUpdateTxt.ToString ();
		} else {
			GoldText2.text = InventorySystem.Instance.Gold.ToString ("#,##0");
		}
	}
	
	public void SaveVillager ()
	{
		CurrentRun.AddVillager ();
	}
	
	public static void KillVillager ()
	{
		CurrentRun.KillVillager ();
	}
	
	/// <summary>
	/// In the tutorial the jump, attack and special buttons report codes 2, 1 and 3; otherwise jump
	/// needs an active battle, a cached character FSM, and the character not in its special.
	/// </summary>
	public void JumpButton ()
	{
		if (TutorialScripts.Instance.InTutorial) {
			TutorialScripts.PressedButton (2);
		} else {
			if (this.BattleActive && this.charfsm != null) {
				if (!charfsm.FsmVariables.GetFsmBool ("InSpecial").Value) {
					PlayMakerFSM.BroadcastEvent ("PrisaliaJump");
				}
			}
		}
	}
	
	public void AttackButton ()
	{
		if (TutorialScripts.Instance.InTutorial) {
			TutorialScripts.PressedButton (1);
		} else {
			if (this.BattleActive) {
					PlayMakerFSM.BroadcastEvent ("PrisaliaAttack");
			}
		}
	}
	
	public void SpecialButton ()
	{
		if (TutorialScripts.Instance.InTutorial) {
			TutorialScripts.PressedButton (3);
		} else {
			if (this.BattleActive) {
					PlayMakerFSM.BroadcastEvent ("PrisaliaSpecial");
			}
		}
	}
	
	public void SetScore ()
	{
		scores [1] = CurrentRun.Score.ToString ("#,##0");
		ScoreText.text = string.Concat (scores);
	}
	
	/// <summary>
	/// Six runes enable the rune button and its sound loop; fewer keep it disabled and stop that
	/// loop.
	/// </summary>
	public void GotRune ()
	{
		ActiveRunData.Instance.RuneCount++;
		RuneCollection.Instance.SetRunes ();
		if (ActiveRunData.Instance.RuneCount >= 6) {
			this.RuneButton.interactable = true;
			StartRuneLoop ();
		} else {
			this.RuneButton.interactable = false;
			EndLoops ("rune");
		}
	}
	/// <summary>
	/// Same threshold check as GotRune, without adding a rune.
	/// </summary>
	public void SetRunes() {
		RuneCollection.Instance.SetRunes ();
		if (ActiveRunData.Instance.RuneCount >= 6) {
			this.RuneButton.interactable = true;
			StartRuneLoop ();
		} else {
			this.RuneButton.interactable = false;
			EndLoops ("rune");
		}
	}
	
	public void UseRunes ()
	{
		ActiveRunData.Instance.RuneCount = 0;
		RuneCollection.Instance.SetRunes ();
		this.RuneButton.interactable = false;
		EndLoops ("rune");
	}
	
	public void EnableBGCam (bool b)
	{
		this.BGCam.enabled = b;
	}

	public void HeartInit ()
	{
		HealthContainer.Instance.InitHearts ();
	}
	
	public void AdjustHearts (int i)
	{
		HealthContainer.Instance.AdjustHearts (i);
	}
	
	public void FlashHit ()
	{
		this.TopBar.SetTrigger ("flash");
	}
	
	public void CloseTopBar ()
	{
		this.TopBar.SetTrigger ("EndIntro");
		SpcButton.interactable = false;
		SoulMeter.value = 0f;
	}
	
	public void OpenTopBar ()
	{
		this.TopBar.SetTrigger ("StartIntro");
		this.HeartInit ();
		UpdateMeter ();
	}
	
	
	/// <summary>
	/// A position of exactly 0 means use the current x position of the object named Prisalia.
	/// </summary>
	public void ResetTracks (float pos)
	{
		if (pos == 0f) {
			pos = GameObject.Find ("Prisalia").transform.position.x;
		}
		TrackManagment.Instance.ResetTracks (pos);
	}
	
	public void ResumePortal ()
	{
		GamePlayManager.SendEvent ("next");
	}
	
	public void SetIdleHS ()
	{
		this.IdleHighSore.text = "HIGHSCORE " + RunHistory.Instance.HighScore.ToString ("#,##0");
	}
	
	public void SetVectorProp (Vector3 v)
	{
		this.follow.cameraOffset = v;
	}
	
	/// <summary>
	/// A null target falls back to Prisalia; if that object is absent, the exception from reading
	/// its transform is swallowed and the target stays null.
	/// </summary>
	public void SetSmoothTransform (Transform t)
	{
		if (t == null) {
			try {
				t = GameObject.Find ("Prisalia").transform;
			} catch (Exception) {
			}
		}
		follow.chartarget = t;
	}
	
	public void SetSmoothEnable (bool b)
	{
		follow.enabled = b;
	}
	public void SetSmoothDampY(float f) {
		follow.smoothDampTimeY = f;
	}
	
	public void NewHighScore ()
	{
		TopBar.SetTrigger ("highscore");
	}
	
	public void RunBonus (bool inbonus)
	{
		TopBar.SetBool ("bonus", inbonus);
		SetBonus ();
	}
	
	public void SetBonus ()
	{
		BonusText.text = "x" + ActiveRunData.Instance.Chain.ToString ();
	}
	
	/// <summary>
	/// Fades the image to black over one second, then starts the five-second end countdown.
	/// </summary>
	public void StartEndTimer ()
	{
		StartCoroutine ("startTimer", FadeToBlack);
	}
	
	IEnumerator startTimer (Image img)
	{
		var endtime = 1f;
		var t = 0f;
		EndPrisaliaHead.fillAmount = 0f;
		while (t < endtime) {
			var working = t / endtime;
			img.color = new Color (0f, 0f, 0f, working);
			t += Time.deltaTime;
			yield return null;
		}
		img.color = Color.black;
		this.StartCountDown ();
	}
	public void GameOverTimer() {
		AudioManager.Instance.StopAllLoops ();
		StartCoroutine ("endTimer", FadeToBlack);
	}
	
	/// <summary>
	/// Fades the overlay from opaque to clear over about one second and shows the head image full.
	/// </summary>
	IEnumerator endTimer (Image img)
	{
		var endtime = 0f;
		var t = 1f;
		EndPrisaliaHead.fillAmount = 1f;
		while (t > endtime) {
			var working = t;
			img.color = new Color (0f, 0f, 0f, working);
			t -= Time.deltaTime;
			yield return null;
		}
		img.color = new Color (0f, 0f, 0f, 0f);
	}
	
	
	public void StartCountDown ()
	{
		StartCoroutine ("startCountdown");
	}
	
	/// <summary>
	/// Pause and resume requests only take effect while the end countdown is running.
	/// </summary>
	public void StartEndPause ()
	{
		if (inend) {
			endpause = true;
		}
	}
	
	public void ResumeEndPause ()
	{
		if (inend) {
			endpause = false;
		}
	}
	
	/// <summary>
	/// Cancels the countdown and tells the gameplay FSM to continue, instead of the next event sent
	/// when time runs out.
	/// </summary>
	public void StopEndPause ()
	{
		StopCoroutine ("startCountdown");
		inend = false;
		endpause = false;
		this.GamePlayManager.SendEvent ("continue");
	}
	
	bool inend = false;
	
	/// <summary>
	/// Fills the head image from green to red over five seconds; it holds while endpause is set and
	/// sends next to the gameplay FSM when it finishes.
	/// </summary>
	IEnumerator startCountdown ()
	{
		EndPrisaliaHead.fillAmount = 0f;
		inend = true;
		var endtime = 5f;
		var t = 0f;
		while (t < endtime) {
			while (endpause) {
				yield return null;
			}
			var working = t / endtime;
			EndPrisaliaHead.fillAmount = working;
			this.EndPrisaliaHead.color = Color.Lerp (Color.green, Color.red, working);
			t += Time.deltaTime;
			yield return null;
		}
		EndPrisaliaHead.fillAmount = 1f;
		inend = false;
		this.GamePlayManager.SendEvent ("next");
	}
	
	public void UpdateGold ()
	{
		if(MainGoldUpdate.Instance != null && InventorySystem.Instance != null) {
			MainGoldUpdate.UpdateGold(InventorySystem.Instance.Gold);
		}
	}
	
	/// <summary>
	/// Undoes the pause state before sending abandon, restoring time scale and closing the run's
	/// pause period.
	/// </summary>
	public void AbandonRun ()
	{
		AudioManager.Instance.StopAllLoops ();
		this.PauseMenu.SetActive (false);
		Time.timeScale = 1f;
		pauserun (false);
		this.GamePlayManager.SendEvent ("abandon");
	}
	
	public void StartCaveLoop ()
	{
	}
	
	public void EndCaveLoop ()
	{
	}
	
	public void StartSPCLoop ()
	{
		AudioManager.Instance.CreateLoop ("spc", 40);
	}
	
	public void StartRuneLoop ()
	{
		AudioManager.Instance.CreateLoop ("rune", 39);
	}
	
	public void StartFireLoop ()
	{
		AudioManager.Instance.CreateLoop ("fire", 27);
	}
	
	public void EndLoops (string s)
	{
		AudioManager.Instance.StopLoop (s);
	}
	
	public void PlayVideo (string s)
	{
		IYoutubeBinding.SetAutoCloseOnComplete (true);
		bool status = IYoutubeBinding.PlayVideo (s, "medium");
		if (status == false) {
			Debug.Log ("Play Video failed.");
		}
	}
	
	// Callback by IYoutubeDelegate interface
	void YoutubeCallback (IYoutubeDelegate.MPMoviePlaybackState state)
	{
		switch (state) {
		case IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStatePlaying:
			Debug.Log ("Playing youtube");
			break;
		case IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStateFinish:
			Debug.Log ("Finish youtube");
			break;
		}
	}

	/// <summary>
	/// Each finished run raises the counter; on a new save the fifth run with a bonus available
	/// shows the bonus panel once and skips that run's ad, otherwise non-purchasers see an ad at
	/// the threshold.
	/// </summary>
	public void FinishedRun ()
	{
		this.CurrentRunCount++;
		if (!this.showAch) {
			StartCoroutine ("SetACH");
		}
		var showAd = true;
		if (firstrun) {
			if (CanGetBonus) {
				if (CurrentRunCount >= 5) {
					BonusPanel.SetActive (true);
					showAd = false;
					firstrun = false;
				}
			}
		}
		if (CurrentRunCount >= ShowAdAt && !Purchased && showAd) {
			this.CurrentRunCount = 0;
			StartCoroutine ("showad");
		}
		GC.Collect ();
	}
	
	IEnumerator SetACH ()
	{
		yield return new WaitForSeconds (1f);
		this.showAch = true;
	}
	
	/// <summary>
	/// Waits for the end of the frame and one more frame before starting the ad video.
	/// </summary>
	IEnumerator showad ()
	{
		yield return new WaitForEndOfFrame ();
		yield return null;
		AdManager.PlayVideo ();
	}
	
	/// <summary>
	/// Saves both flags right away, without going through SaveData.
	/// </summary>
	public void GotMultiplier ()
	{
		this.hasmultiplier = true;
		this.Purchased = true;
		ES2.Save (true, "Misc.jo?tag=multiplier");
		ES2.Save (true, "Misc.jo?tag=purchased");
	}
}
