/*
 * Keeps lifetime totals across finished runs. InitData loads a stored history and builds ID
 * lookups. ActiveRunData.EndRun calls AddRunData once per run to add the run's counters, raise the
 * high score and highest chain, and merge the per-type enemy and object tallies. Awake publishes
 * the component as Instance.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

[System.Serializable]
public class RunHistory : MonoBehaviour 
{	
	public int TotalDistance;
	public int TotalDuration;
	public int TotalSpecialsUsed;
	public int TotalAttacksPressed;
	public int TotalJumpsPressed;
	public int TotalHitsRecieved;
	public int TotalSoulsCollected;
	public int TotalGoldCollected;
	public int TotalVillagersSaved;
	public int TotalVillagersLost;
	public int TotalScore;
	public int HighScore;
	public int HighestChain;
	public int TotalRespawnCount;
	public int TotalWingCount;
		
	public RunEnemyCollection Enemies;
	public RunObjectCollection Objects;
	
	public static RunHistory Instance;
	
	public Hashtable EnemyLookup = new Hashtable();
	public Hashtable ObjectLookup = new Hashtable();
	
	
	public bool SetStatic = true;
	bool didInit = false;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Copies the totals and takes h's collection references. The lookups are filled only when
	/// empty, each entry holding a separate RunEnemy or RunObject copy keyed by ID.
	/// </summary>
	public void InitData(RunHistory h)
	{
		TotalDistance = h.TotalDistance;
		TotalDuration = h.TotalDuration;
		TotalSpecialsUsed = h.TotalSpecialsUsed;
		TotalAttacksPressed = h.TotalAttacksPressed;
		TotalJumpsPressed = h.TotalJumpsPressed;
		TotalHitsRecieved = h.TotalHitsRecieved;
		TotalSoulsCollected = h.TotalSoulsCollected;
		TotalGoldCollected = h.TotalGoldCollected;
		TotalVillagersSaved = h.TotalVillagersSaved;
		TotalVillagersLost = h.TotalVillagersLost;
		TotalScore = h.TotalScore;
		HighScore = h.HighScore;
		HighestChain = h.HighestChain;
		TotalRespawnCount = h.TotalRespawnCount;
		TotalWingCount = h.TotalWingCount;
		
		Enemies = h.Enemies;
		Objects = h.Objects;
		
		if(EnemyLookup.Count <=0)
		{
			for(int i =0; i < Enemies.EnemyCollection.Count; i++)
			{
				EnemyLookup.Add(Enemies.EnemyCollection[i].ID, new RunEnemy()
				                {
					ID = Enemies.EnemyCollection[i].ID,
					Kills = Enemies.EnemyCollection[i].Kills,
					Points = Enemies.EnemyCollection[i].Points,
					Spawns = Enemies.EnemyCollection[i].Spawns
				});
			}
		}
		
		if(ObjectLookup.Count <=0)
		{
			for(int i =0; i < Objects.ObjectCollection.Count; i++)
			{
				ObjectLookup.Add(Objects.ObjectCollection[i].ID, new RunObject()
				                 {
					ID = Objects.ObjectCollection[i].ID,
					Kills = Objects.ObjectCollection[i].Kills,
					Points = Objects.ObjectCollection[i].Points,
					Spawns = Objects.ObjectCollection[i].Spawns
				});
			}
		}
		
		
		didInit = true;
		
	}
	
	/// <summary>
	/// Sums the run into the totals, while HighScore and HighestChain keep the larger of the stored
	/// and run values.
	/// </summary>
	public void AddRunData(ref ActiveRunData d)
	{
		TotalDistance += d.Distance;
		TotalDuration += d.Duration;
		TotalSpecialsUsed += d.SpecialsUsed;
		TotalAttacksPressed += d.AttacksPressed;
		TotalJumpsPressed += d.JumpsPressed;
		TotalHitsRecieved += d.HitsRecieved;
		TotalSoulsCollected += d.SoulsCollected;
		TotalGoldCollected += d.GoldCollected;
		TotalVillagersSaved += d.VillagersSaved;
		TotalVillagersLost += d.VillagersLost;
		TotalScore += d.Score;
		
		if(HighScore < d.Score)
			HighScore = d.Score;
		
		if(HighestChain < d.HighestChain)
			HighestChain = d.HighestChain;
		
		TotalRespawnCount += d.RespawnCount;
		TotalWingCount += d.WingCount;
		
		// When the history has no enemies yet, the run's enemies are copied through a JSON round
		// trip, so later ResetAll calls on the live run do not zero them. That run's tallies
		// become the history directly, which is why the summing below is skipped.
		bool firstTime = false;
		if(Enemies.EnemyCollection.Count <= 0)
		{
			firstTime = true;
			Enemies = JsonConvert.DeserializeObject<RunEnemyCollection>(JsonConvert.SerializeObject(d.Enemies));
			Objects = d.Objects;
		}
		
		if(EnemyLookup.Count <=0)
		{
			for(int i =0; i < d.Enemies.EnemyCollection.Count; i++)
			{
				EnemyLookup.Add(d.Enemies.EnemyCollection[i].ID, new RunEnemy()
				                {
					ID = d.Enemies.EnemyCollection[i].ID,
					Kills = d.Enemies.EnemyCollection[i].Kills,
					Points = d.Enemies.EnemyCollection[i].Points,
					Spawns = d.Enemies.EnemyCollection[i].Spawns
				});
			}
		}
		
		if(ObjectLookup.Count <=0)
		{
			for(int i =0; i < d.Objects.ObjectCollection.Count; i++)
			{
				ObjectLookup.Add(d.Objects.ObjectCollection[i].ID, new RunObject()
				                 {
					ID = d.Objects.ObjectCollection[i].ID,
					Kills = d.Objects.ObjectCollection[i].Kills,
					Points = d.Objects.ObjectCollection[i].Points,
					Spawns = d.Objects.ObjectCollection[i].Spawns
				});
			}
		}
		
		// Merging is by list position: entry i of the run is added to entry i of the history. Both
		// lists must therefore hold the same types in the same order, and the run must not have
		// more entries than the history. Each lookup entry is then pointed at the history's list
		// entry.
		if(!firstTime)
		{
			Enemies.TotalKills += d.Enemies.TotalKills;
			Enemies.TotalPoints += d.Enemies.TotalPoints;
			Enemies.TotalSpawns += d.Enemies.TotalSpawns;
			for(int i =0; i < d.Enemies.EnemyCollection.Count; i++)
			{
				RunEnemy e = Enemies.EnemyCollection[i];
				e.Kills += d.Enemies.EnemyCollection[i].Kills;
				e.Points += d.Enemies.EnemyCollection[i].Points;
				e.Spawns += d.Enemies.EnemyCollection[i].Spawns;
				
				EnemyLookup[d.Enemies.EnemyCollection[i].ID] = e;
			}
			
			
			Objects.TotalDestroyed += d.Objects.TotalDestroyed;
			Objects.TotalPoints += d.Objects.TotalPoints;
			Objects.TotalSpawns += d.Objects.TotalSpawns;
			
			
			for(int i =0; i < d.Objects.ObjectCollection.Count; i++)
			{
				RunObject o = Objects.ObjectCollection[i];
				o.Kills += d.Objects.ObjectCollection[i].Kills;
				o.Points += d.Objects.ObjectCollection[i].Points;
				o.Spawns += d.Objects.ObjectCollection[i].Spawns;
				
				ObjectLookup[d.Objects.ObjectCollection[i].ID] = o;
			}
		}
	}
}
