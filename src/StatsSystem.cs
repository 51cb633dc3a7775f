/*
 * Rebuilds the run statistics screen each time it is enabled. It destroys the rows from the last
 * showing, resets the lists and counters, then starts two coroutines. One fills Container with
 * StatsItem rows from RunHistory, and the other fills LootContainer with LootObject rows from
 * LootItems. Each row is created from a prefab, parented, given its data and reset to unit scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StatsSystem : MonoBehaviour 
{
	public Transform Container;
	public Transform LootContainer;

	public GameObject STObject;
	public GameObject LTObject;

	/// <summary>
	/// Rows created during the current showing. They are kept only so the next OnEnable can destroy
	/// them.
	/// </summary>
	public List<GameObject> Objects = new List<GameObject>();
	public List<GameObject> LootObjects = new List<GameObject>();

	public int StatCount;
	public int LootCount;

	public Text ItemName;

	public static StatsSystem Instance;

	void Start () 
	{

	}

	void Update () 
	{

	}

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		if (Objects.Count > 0)
		{
			for (int i=0; i < Objects.Count;i++)
			{
				Destroy(Objects[i]);
			}
		}

		if (LootObjects.Count > 0)
		{
			for (int i=0; i < LootObjects.Count;i++)
			{
				Destroy(LootObjects[i]);
			}
		}

		// Fresh lists replace the old ones after their objects are destroyed, and the counters go
		// back to zero to match.
		Objects = new List<GameObject>();
		LootObjects = new List<GameObject>();

		LootCount = 0;
		StatCount = 0;
		ItemName.text = string.Empty;

		// Both coroutines are started by name, so renaming LoadStats or LoadLoot breaks these
		// calls.
		StartCoroutine("LoadStats");
		StartCoroutine("LoadLoot");
	}

	private IEnumerator LoadLoot()
	{

		LootCollection col = LootItems.Instance.ReturnCollection();

		// The collection is fetched first, and the loot rows are added one frame later.
		yield return null;
		for (int i=0;i< col.Items.Count;i++)
		{
			AddLoot(col.Items[i]);
		}
	}

	private IEnumerator LoadStats()
	{
		// Run totals come first, then a red Enemies header with an empty amount, then Total Kills.
		// That makes 13 rows, and the per-enemy rows follow a frame later.
		Add("Distance", RunHistory.Instance.TotalDistance.ToString("#,##0") + "m");
		Add("Duration", RunHistory.Instance.TotalDuration.ToString("#,##0") + " sec");
		Add("Attacks", RunHistory.Instance.TotalAttacksPressed.ToString("#,##0"));
		Add("Jumps", RunHistory.Instance.TotalJumpsPressed.ToString("#,##0"));
		Add("Damage", RunHistory.Instance.TotalHitsRecieved.ToString("#,##0"));
		Add("Souls Collected", RunHistory.Instance.TotalSoulsCollected.ToString("#,##0"));
		Add("Total Gold", RunHistory.Instance.TotalGoldCollected.ToString("#,##0"));
		Add("Saved Villagers", RunHistory.Instance.TotalVillagersSaved.ToString("#,##0"));
		Add("Total Points", RunHistory.Instance.TotalScore.ToString("#,##0"));
		Add("High Score", RunHistory.Instance.HighScore.ToString("#,##0"));
		Add("Highest Chain", RunHistory.Instance.HighestChain.ToString("#,##0"));

		Add2("Enemies", Color.red, string.Empty, Color.white, false);

		Add("Total Kills", RunHistory.Instance.Enemies.TotalKills.ToString("#,##0"));
		yield return null;
		for (int i=0;i< RunHistory.Instance.Enemies.EnemyCollection.Count;i++)
		{
			// Each enemy entry's ID is used as an index into DataManager.EnemyNames, so every ID
			// must be within that array.
			Add(DataManager.Instance.EnemyNames[RunHistory.Instance.Enemies.EnemyCollection[i].ID], RunHistory.Instance.Enemies.EnemyCollection[i].Kills.ToString("#,##0"));
		}
	}

	public void Add(string title, string amount)
	{
		GameObject o = GameObject.Instantiate(STObject);
		// SetParent keeps world position by default, which can change local scale, so the scale is
		// set back to 1 afterwards.
		o.transform.SetParent(Container);
		o.GetComponent<StatsItem>().BasicInit(title, amount);
		o.transform.localScale = new Vector3(1, 1, 1);
		Objects.Add(o);
		StatCount++;
	}

	public void Add2(string title, Color titlecolor, string amount, Color amountcolor, bool isbold)
	{
		GameObject o = GameObject.Instantiate(STObject);
		o.transform.SetParent(Container);
		o.GetComponent<StatsItem>().Init(title, titlecolor, amount, amountcolor, isbold);
		o.transform.localScale = new Vector3(1, 1, 1);
		Objects.Add(o);
		StatCount++;
	}

	public void AddLoot(LootItem l)
	{
		GameObject o = GameObject.Instantiate(LTObject);
		o.transform.SetParent(LootContainer);
		o.GetComponent<LootObject>().Init(l);
		o.transform.localScale = new Vector3(1, 1, 1);
		LootObjects.Add(o);
		LootCount++;
	}

	/// <summary>
	/// Sets the ItemName label, which OnEnable clears on every showing.
	/// </summary>
	public void SetItemName(string s)
	{
		ItemName.text = s;
	}
}
