/*
 * Tracks the statistics of one run in progress and turns them into a final score and gold payout.
 * StartRun resets every counter, starts a once-per-second score tick and records the start time.
 * Gameplay code then reports spawns, kills, hits, loot and input through the Add methods, and
 * kills build a chain that multiplies score and switches the DataManager bonus. EndRun stops the
 * tick, adds duration-based score and gold bonuses, pays the gold, posts a new high score online
 * when logged in, and hands the run to RunHistory before saving. Other code reaches it through the
 * static Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;


[System.Serializable]
public class ActiveRunData : MonoBehaviour {

	public bool InRun = false;
	
	public int Distance = 0;
	public int Duration = 0;
	public int SpecialsUsed = 0;
	public int AttacksPressed = 0;
	
	public int JumpsPressed = 0;
	public int HitsRecieved = 0;
	public int SoulsCollected = 0;
	public int GoldCollected = 0;
	public int VillagersSaved = 0;
	
	public int VillagersLost = 0;
	public int Score = 0;
	public int HighScore = 0;
	public int Chain = 0;
	public int HighestChain = 0;
	
	public int RespawnCount = 0;
	
	public int WingCount = 0;
	
	public int RuneCount = 0;
	
	public RunEnemyCollection Enemies;
	public RunObjectCollection Objects;
	
	public bool GotBonusEye = false;
	public bool WatchedVideo = false;
	public string BonusEyeType = string.Empty;
	
	public int BonusPoints = 0;
	
	public bool SetStatic = true;
	
	/// <summary>
	/// Set in Awake only when SetStatic is true; RunEnemyCollection.AddKill and EndRun's history
	/// handoff both go through it.
	/// </summary>
	public static ActiveRunData Instance;
	
	/// <summary>
	/// Maps an enemy or object ID to that type's index in the matching collection list; it is
	/// filled by AddEnemy and AddObject and read by every spawn and kill method.
	/// </summary>
	public Hashtable EnemyLookup = new Hashtable();
	public Hashtable ObjectLookup = new Hashtable();
	
	/// <summary>
	/// Real-time stamps from Time.realtimeSinceStartup; CalculateScore takes the run length as end
	/// minus start minus the summed pauses.
	/// </summary>
	float startruntime = 0;
	float endruntime = 0;
	float totalpausetime = 0;
	float pausestarttime = 0;
	float pauseendtime = 0;
	
	bool ispaused = false;
	bool newhighscore = false;
	
	bool inBonus = false;
	
	public bool UsedVideo = false;
	
	public bool GotLoot = false;

	int StarterEndGold = 50;
	
	public float EndGoldInc = 2.1f;
	
	public int CurrentEndGold = 50;
	
	public List<int> LootIDs = new List<int>();
	

	
	#region DELEGATES
	public static System.Action OnStartRun;
	#endregion
	
	
	
	#region BONUS VARS
	
	public int PreBonusScore;
	public int GoldBonus;
	public int ScoreBonus;
	
	#endregion

	public bool InEndSave = false;
	
	#region FBVARS
	string _fbname = string.Empty;
	string _fburl = string.Empty;
	#endregion


	// Use this for initialization
	void Start () 
	{
		// Enemies is kept if it is already assigned, while Objects is always replaced with an
		// empty collection.
		if(Enemies == null)
			Enemies = new RunEnemyCollection();
		
		Objects = new RunObjectCollection();
	}
	
	void Awake()
	{
		if(SetStatic)
		{
			Instance = this;
		}
	}	
	
	/// <summary>
	/// Registers an enemy type by appending it and recording its list index under its ID. For
	/// example, the third enemy added maps to index 2. Registering the same ID twice makes
	/// Hashtable.Add throw.
	/// </summary>
	public void AddEnemy(RunEnemy e)
	{
		if (Enemies == null)
		{
			Enemies = new RunEnemyCollection();
		}
		
		Enemies.EnemyCollection.Add (e);
		if (EnemyLookup == null)
		{
			EnemyLookup = new Hashtable ();
		}
		
		EnemyLookup.Add(e.ID, Enemies.EnemyCollection.Count-1); 	
	}
	
	public void AddObject(RunObject o)
	{
		Objects.ObjectCollection.Add(o);
		ObjectLookup.Add(o.ID, Objects.ObjectCollection.Count-1);
	}
	
	/// <summary>
	/// The ID must already be registered, because a missing key yields null and unboxing it to int
	/// throws. ID 100 is counted under the entry for ID 2.
	/// </summary>
	public void AddEnemySpawn(int id)
	{
		if(id == 100)
			id = 2;
		
		int index = (int)EnemyLookup[id];
		Enemies.AddSpawn(index, 1);
	}
	
	public void AddObjectSpawn(int id)
	{
		int index = (int)ObjectLookup[id];
		Objects.AddSpawn(index, 1);
	}
	
	/// <summary>
	/// Each kill also extends the chain, and the collection's AddKill adds the enemy's points to
	/// Score through addscore.
	/// </summary>
	public void AddEnemyKill(int id)
	{
		if(id == 100)
			id = 2;
		
		int index = (int)EnemyLookup[id];
		Enemies.AddKill(index, 1);
		AddChain ();
	}

    
	
	public void AddObjectKill(int id)
	{
		int index = (int)ObjectLookup[id];
		Objects.AddKill(index, 1);
	}
	
	/// <summary>
	/// When Chain reaches 5, the run bonus is switched on once; when Chain is below 5 while the
	/// bonus is on, it is switched off. HighestChain keeps the run's peak for RunHistory.
	/// </summary>
	public void AddChain()
	{
		Chain++;
		DataManager.Instance.SetBonus();
		if(!inBonus && Chain >= 5)
		{
			inBonus = true;
			DataManager.Instance.RunBonus(true);
		}
		if(inBonus && Chain < 5)
		{
			inBonus = false;
			DataManager.Instance.RunBonus(false);
		}
		
		if(Chain > HighestChain)
			HighestChain = Chain;	
			
			
			
	}	
	
	/// <summary>
	/// Looks up the loot definition by ID, credits its Reward as gold and records the ID in
	/// LootIDs.
	/// </summary>
	public void AddLoot(int id)
	{
		GotLoot = true;
		LootItem item = LootItems.Instance.ReturnItem(id);
		GoldCollected += item.Reward;
		LootIDs.Add (id);
	
	}
	
	public void AddVillager()
	{
		VillagersSaved++;
	}
	
	public void KillVillager()
	{
		VillagersLost++;
	}
	
	public void AddAttack()
	{
		AttacksPressed++;
		
	}
	
	public void AddJump()
	{
		JumpsPressed++;
	}
	
	public void AddSpecial()
	{
		SpecialsUsed++;
	}
	
	public void AddSouls(int i)
	{
		SoulsCollected += i;
		
	}	
	
	public void AddGold(int i)
	{
		GoldCollected += i;
	}
	
	/// <summary>
	/// A hit breaks the chain and turns the run bonus off, so the next kill starts again at chain
	/// 1.
	/// </summary>
	public void AddHit()
	{
		HitsRecieved++;
		Chain = 0;
		DataManager.Instance.RunBonus(false);
	}
	
	public void AddWings()
	{
		WingCount++;
		
	}

    /// <summary>
    /// StartPause and EndPause must be called in pairs. EndPause adds the time since the last
    /// StartPause to totalpausetime, and ispaused holds the AddDistance tick while paused.
    /// </summary>
    public void StartPause()
	{
		pausestarttime = Time.realtimeSinceStartup;
		ispaused = true;
		
	}
	
	public void EndPause()
	{
		pauseendtime = Time.realtimeSinceStartup;
		totalpausetime += pauseendtime - pausestarttime;
		ispaused = false;
	}
	
    
	/// <summary>
	/// ResetAll runs first so the counters and the tick start from zero. The high score is read
	/// from RunHistory so that addscore can flag a new record mid-run.
	/// </summary>
	public void StartRun()
	{
		ResetAll (0);
		//start add distance
		StartCoroutine ("AddDistance");
		InRun = true;
		inBonus = false;
		HighScore = RunHistory.Instance.HighScore;
		newhighscore = false;
		startruntime = Time.realtimeSinceStartup;
		
		RuneCount = DataManager.Instance.RuneCount;
		if(RuneCount > 0)
			DataManager.Instance.SetRunes();
			
		GAnalytics.SendTime(GAnalytics.TimeEvents.StartRun);

		StartCoroutine ("checkforrun");
	}

    /// <summary>
    /// Raises OnStartRun a quarter second after StartRun, when the run is already marked InRun.
    /// </summary>
    IEnumerator checkforrun() {
        yield return new WaitForSeconds( 0.25f);
        if (OnStartRun != null) {
            OnStartRun.Invoke();
        }
    }

    /// <summary>
    /// Order matters here. The tick stops before scoring so Score stops changing. CalculateScore
    /// runs before the achievement award and AdjustGold so that its bonuses are paid. The
    /// high-score test reads RunHistory before AddRunData raises its HighScore to this run's score.
    /// </summary>
    public void EndRun(int distance)
    {
        StopCoroutine("AddDistance");
        InEndSave = true;

        GAnalytics.SendTime(GAnalytics.TimeEvents.EndRun);
        InRun = false;
        DataManager.Instance.RunBonus(false);
        endruntime = Time.realtimeSinceStartup;
        Distance = distance;
        // With a gold upgrade, gold grows by GoldMultiplier: for 30 gold and a multiplier of 0.25,
        // 30 + 7.5 = 37.5, plus 0.5 gives 38.
        if(DataManager.MyInventory.CurrentGoldLevel> 0)
        {
            float actualgold = GoldCollected + (GoldCollected * DataManager.MyInventory.GoldMultiplier);

            GoldCollected = Mathf.RoundToInt(actualgold + 0.5f);
        }
     
        CalculateScore();

        // The achievement award is added after CalculateScore, so gold buffs do not scale it.
        if(AchievementManager.Instance.HasAch && DataManager.Instance.showAch)
        {
            if(AchievementManager.Instance.CheckCurrentCondition())
            {
                GoldCollected += AchievementManager.Instance.MyAchievements[AchievementManager.Instance.CurrentAch].AwardAmount;

                AchievementManager.Instance.SetCurrentToPassed();
            }
        }

        GAnalytics.SendEndRunGold(GoldCollected);

        DataManager.MyInventory.AdjustGold(GoldCollected, true);



        DataManager.Instance.RuneCount = RuneCount;
        DataManager.Instance.SpcButton.interactable = false;
        DataManager.Instance.RuneButton.interactable = false;
            
        if( Score > RunHistory.Instance.HighScore)
        { // submit high score
            // Posts the score to the FB scores endpoint and also starts savescoretofb to send it
            // to the game's score server.
            if(FB.IsLoggedIn)
            {
                WWWForm newscore = new WWWForm();
                newscore.AddField("score", Score.ToString()); 

                FB.API("me/Scores", Facebook.HttpMethod.POST, delegate(FBResult result)
                       {
                    if (result.Error == null)
                    {
                        Debug.Log("posted score");
                    }
                    else
                    {
                        Debug.Log(result.Error);
                    }
                },newscore);
                StartCoroutine("savescoretofb");
            }
        }
        // add to history here 
        RunHistory.Instance.AddRunData(ref Instance);
        LeaderBoards.Instance.SubmitScore(Score);
        DataManager.Instance.SaveData(0);
        DataManager.Instance.FinishedRun();
        InEndSave = false;
    }

    /// <summary>
    /// Fetches the player's name and picture URL only when the cached fields are empty, waiting one
    /// frame at a time until each callback clears its flag. A failed request leaves the value
    /// empty, and the upload still goes ahead.
    /// </summary>
    private IEnumerator savescoretofb()
    {
        string name = _fbname == string.Empty ? string.Empty : _fbname;
        if(name == string.Empty)
        {
            bool startgetname = true;
            FB.API("me?fields=id,name", Facebook.HttpMethod.GET, delegate(FBResult result) {
                if(result.Error == null)
                {
                    IDictionary dict = JsonConvert.DeserializeObject<IDictionary> (result.Text);
                    name = dict["name"].ToString();
                }
                startgetname = false;
            }, (Dictionary<string, string>)null);
            while(startgetname)
                yield return null;
        }
        string img = _fburl == string.Empty ? string.Empty : _fburl;
        if(img == string.Empty)
        {
            bool startgetimg = true;

            FB.API("me/picture?type=large&redirect=false", Facebook.HttpMethod.GET, delegate(FBResult result)
            {
                if (result.Error == null)
                {
                    FBUrl url = JsonConvert.DeserializeObject<FBUrl>(result.Text);
                    img = url.data["url"].ToString();
                }
                startgetimg = false;
            }, (Dictionary<string, string>)null);
            while (startgetimg)
                yield return null;
        }

        // Name and image URL are escaped because they are placed in the query string.
        string url = "http://scores.example/webapi/UpdateHighScore?passcode=YOUR_PASSCODE&name=" + WWW.EscapeURL(name) + "&fbid=" + FB.UserId + "&score=" + Score + "&image=" + WWW.EscapeURL(img);

        WWW www = new WWW(url);

        yield return www;
    }

    /// <summary>
    /// Adds points scaled by the current chain: 10 points add 30 at chain 3 and 10 at chain 0. A
    /// new record is announced at most once per run, and not at all while the stored high score is
    /// 0.
    /// </summary>
    public void addscore (int s)
	{
		Score += Chain > 0 ? s * Chain : s;
		if(Score > HighScore && !newhighscore && HighScore != 0)
		{
			NewHighScore();
		}
		DataManager.Instance.SetScore();
	}
	
	public void NewHighScore()
	{
		newhighscore = true;
		DataManager.Instance.NewHighScore();
		//show visual for new highscore
	}
	
	bool isStart = true;
	/// <summary>
	/// Each pass waits out any pause, waits 3 s on the first pass after a reset, adds the chain (or
	/// 1 when the chain is 0) to Score, waits 1 s and starts a fresh copy of itself by name. EndRun
	/// stops it by that same name.
	/// </summary>
	IEnumerator AddDistance()
	{

		while(ispaused)
		{
			yield return null;
		}
		if(isStart)
		{
			yield return new WaitForSeconds(3f);
			isStart = false;
		}
		Score += Chain > 0 ? Chain : 1;
		DataManager.Instance.SetScore();
		yield return new WaitForSeconds (1f);
		StartCoroutine ("AddDistance");
	}

    /// <summary>
    /// The run length is weighted by tier: up to 120 s counts once, 121 to 559 s counts twice, and
    /// longer counts three times, so a 300 s run adds 600. Enemy and object TotalPoints and 10 per
    /// saved villager are then added.
    /// </summary>
    void CalculateScore()
	{
		GoldBonus = 0;
		ScoreBonus = 0;
		PreBonusScore = 0;
		
		// The equipped armor is found through the ArmorSets entry for EquippedArmor, and its buffs
		// scale the bonuses below.
		Armors a = InventorySystem.Instance.AllArmors[(int)InventorySystem.Instance.ArmorSets[InventorySystem.Instance.EquippedArmor]];
		
		int seconds = 0;
		Duration = Mathf.RoundToInt(endruntime - startruntime - totalpausetime);
		
		if(Duration <= 120)
		{
			seconds += Duration;
		}
		else if(Duration > 120 && Duration < 560)
		{
			seconds += (Duration * 2);
		}
		else
			seconds += (Duration * 3);
		
		
		
		seconds += Enemies.TotalPoints;
		
		seconds += Objects.TotalPoints;
		seconds += VillagersSaved * 10;
		
		Score += seconds;
		PreBonusScore = Score;
		
		// Gold bonuses are computed from the same GoldCollected and summed: 100 gold with the
		// multiplier and a 0.25 GoldBuff gives 200 + 25, so 325 in total.
		if(DataManager.Instance.hasmultiplier)
			GoldBonus += GoldCollected * 2;
		if(a.GoldBuff > 0)
			GoldBonus += Mathf.RoundToInt(GoldCollected * a.GoldBuff);
		if(a.PointsBuff >0)
			ScoreBonus += Mathf.RoundToInt(Score * a.PointsBuff);
		
		Score += ScoreBonus;
		GoldCollected += GoldBonus;
		
		
	}
	
	
	
	
	/// <summary>
	/// Zeroes the run counters and the per-type counts, restores CurrentEndGold and re-arms the 3 s
	/// start delay. Enemies and Objects must already exist.
	/// </summary>
	public void ResetAll(int highscore)
	{
		Distance = 0;
		Duration = 0;
		SpecialsUsed = 0;
		AttacksPressed = 0;
		
		JumpsPressed = 0;
		HitsRecieved = 0;
		SoulsCollected = 0;
		GoldCollected = 0;
		VillagersSaved = 0;
		
		VillagersLost = 0;
		Score = 0;
		HighScore = 0;
		Chain = 0;
		HighestChain = 0;
		
		RespawnCount = 0;
		startruntime = 0;
		endruntime = 0;
		
		totalpausetime = 0;
		pausestarttime = 0;
		pauseendtime = 0;
		GotBonusEye = false;
		
		
		WatchedVideo = false;
		BonusEyeType = string.Empty;
	
		BonusPoints = 0;
		WingCount = 0;
		RuneCount = 0;
		GoldBonus = 0;
		ScoreBonus = 0;
		PreBonusScore = 0;
		isStart = true;
		ispaused = false;
		GotLoot = false;
		LootIDs.Clear();
		UsedVideo = false;
		LootIDs = new List<int>();
	
		CurrentEndGold = StarterEndGold;
		UsedVideo = false;
		
		Enemies.ResetAll();
		Objects.ResetAll();
		DataManager.Instance.SetScore();
		DataManager.Instance.SetGold();
		
	}

}

/// <summary>
/// Per-run enemy tally, with one RunEnemy per type indexed through ActiveRunData.EnemyLookup, plus
/// running totals.
/// </summary>
[System.Serializable]
public class RunEnemyCollection
{
	public int TotalSpawns;
	public int TotalKills;
	public int TotalPoints;
	public List<RunEnemy> EnemyCollection;
	
	public RunEnemyCollection()
	{
		TotalSpawns = 0;
		TotalKills = 0;
		TotalPoints = 0;
		EnemyCollection = new List<RunEnemy>();
	}
	
	/// <summary>
	/// Clears the counts but keeps the registered types, so the ID-to-index lookup stays valid.
	/// </summary>
	public void ResetAll()
	{
		TotalSpawns = 0;
		TotalKills = 0;
		TotalPoints = 0;
		for(int i = 0; i < EnemyCollection.Count; i++)
		{
			EnemyCollection[i].Spawns = 0;
			EnemyCollection[i].Kills = 0;
		}
	}
	
	public void AddSpawn(int index, int count)
	{
		EnemyCollection[index].Spawns += count;
		TotalSpawns += count;
	}
	
	/// <summary>
	/// Points come from DataManager by enemy ID rather than from the entry's Points field. They are
	/// added once per call, and callers in this file pass a count of 1.
	/// </summary>
	public void AddKill(int index, int count)
	{
		EnemyCollection[index].Kills += count;
		int points = DataManager.Instance.GetEnemyPoints(EnemyCollection[index].ID);
		TotalPoints += points;
		ActiveRunData.Instance.addscore(points);
		TotalKills += count;
	}
}

[System.Serializable]
public class RunEnemy
{
	public int ID;
	public int Spawns;
	public int Kills;
	public int Points;
}

[System.Serializable]
public class RunObjectCollection
{
	public int TotalSpawns;
	public int TotalDestroyed;
	public int TotalPoints;
	public List<RunObject> ObjectCollection;
	
	public RunObjectCollection()
	{
		TotalSpawns = 0;
		TotalDestroyed = 0;
		TotalPoints = 0;
		ObjectCollection = new List<RunObject>();
	}
	
	public void ResetAll()
	{
		TotalSpawns = 0;
		TotalDestroyed = 0;
		TotalPoints = 0;
		for(int i = 0; i < ObjectCollection.Count; i++)
		{
			ObjectCollection[i].Spawns = 0;
			ObjectCollection[i].Kills = 0;
		}
	}
	
	public void AddSpawn(int index, int count)
	{
		ObjectCollection[index].Spawns += count;
		TotalSpawns += count;
	}
	
	/// <summary>
	/// Adds the entry's own Points and, unlike an enemy kill, leaves the live score unchanged.
	/// </summary>
	public void AddKill(int index, int count)
	{
		ObjectCollection[index].Kills += count;
		TotalPoints += ObjectCollection[index].Points;
		TotalDestroyed += count;
	}
}

[System.Serializable]
public class RunObject
{
	public int ID;
	public int Spawns;
	public int Kills;
	public int Points;
}

/// <summary>
/// Receives the JSON of the picture request; savescoretofb reads the url key from data.
/// </summary>
[System.Serializable]
public class FBUrl
{
	public IDictionary data;
}
