/*
 * Builds and advances the endless track. Start groups the inspector's track and enemy prefabs by
 * set ID into TrackSet entries. Static Track events then place a starter piece and chain each next
 * piece at the end of the one that raised the event. Pieces and most enemies come from
 * HyperPoolingSystem, and SpawnTrack retires the previous piece and the enemies from two pieces
 * back before placing a compatible or boss piece. Steps that need Loadedall, a ready pool or a
 * finished pool reset wait in coroutines and then run, so early calls are delayed rather than
 * dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TrackManagment : MonoBehaviour 
{
	/// <summary>
	/// Start sets this to 1, and every track and enemy lookup keys AllTrackSets with it, so a set
	/// with that ID must exist after parseLists.
	/// </summary>
	public int CurrentSet = 0;//index of the dictionary set used, set to change with new portal excluding starter track
	/// <summary>
	/// Keyed by the SetID on each Track or EnemyDefinition prefab and filled one frame after Start
	/// by parseLists.
	/// </summary>
	public Dictionary<int,TrackSet> AllTrackSets;//keeps track of all the sets, used index for an int value
	public PoolingSystem ps;
	public PlayMakerFSM gameplaymanager;
	public List<GameObject> Tracks;
	public List<GameObject> Enemies;
	public List<GameObject> Objects;
	public List<GameObject> Rares;
	public Transform EnemySpawnPoint;//track managment object enemy spawns
	public Transform EnemyCollection;//for storing non pooled spawned enemies
	public bool Loadedall = false;
	/// <summary>
	/// CreateEnemy ignores SpawnEnemyAction events while this is false.
	/// </summary>
	public bool UseSpawns = false;//set this in Track based on type of track if it uses spawn points
	[Header("Enemy Spawning")]
	public GameObject FodderEnemy;
	/// <summary>
	/// x is the current delay between regular enemy spawns and drops by SpawnDecreaseTime after
	/// each wait, down to y. With x=3, y=1 and a decrease of 0.5, the waits run 3, 2.5, 2, 1.5, 1,
	/// 1.
	/// </summary>
	public Vector2 SpawnTimes;
	public Vector2 FodderSpawnTimes;
	public float SpawnDecreaseTime;
	public float FodderSpawnDecreaseTime;
	public bool bossSpawned = false;

	/// <summary>
	/// Keeps the first SpawnTimes.x so AddStarterReset can restore the spawn pace.
	/// </summary>
	private float starterSpeed;
	private Track CurrentTrack;
	private GameObject StarterTrack;
	private int pooledcount;
	/// <summary>
	/// Starts true so the spawn loops, which pause only while bossSpawned &amp;&amp; !bossDefeated,
	/// run before any boss exists.
	/// </summary>
	public bool bossDefeated = true;
	private bool inspawn = false;

	public static TrackManagment Instance;
	private bool firstSpawn = true;
	private bool firstFodderSpawn = true;
	private List<PoolingSystem.PoolingItems> pi = new List<PoolingSystem.PoolingItems>();
	private List<GameObject> CurrentEnemies = new List<GameObject>();
	private List<GameObject> PastEnemies = new List<GameObject>();
	/// <summary>
	/// Pooled pieces created here, so a reset can return them all to the pool.
	/// </summary>
	private List<GameObject> usedtracks = new List<GameObject>();
	private GameObject currentboss;
	 

	/// <summary>
	/// AllTrackSets stays empty until the parseLists coroutine runs a frame later, and Loadedall
	/// marks when it is done.
	/// </summary>
	void Start () {
		AllTrackSets = new Dictionary<int, TrackSet>();
		CurrentSet = 1;//starts at one on first level
		ps = PoolingSystem.Instance;//for prefabs being moved around
		starterSpeed = SpawnTimes.x;
		StartCoroutine("parseLists");//easier to read entire thing printed in inspector very easily
	}

	/// <summary>
	/// Each += is paired with a -= in OnDisable, so the static delegates drop this instance while
	/// it is disabled.
	/// </summary>
	void OnEnable()
	{
		Track.SpawnObjectAction+=CreateObject;//gettting event from scene object for spawning an object to this track piece
		Track.SpawnEnemyAction+=CreateEnemy;
		Track.SpawnStarterAction += AddStarterPiece;
		Track.SpawnTrackAction+= SpawnTrack;
		EnemyObjectSpawn.SpawnItem+=spawnItem;
		Track.SpawnItem+= spawnItem;
	}

	void OnDisable()
	{
		Track.SpawnObjectAction-=CreateObject;//gettting event from scene object for spawning an object to this track piece
		Track.SpawnEnemyAction-=CreateEnemy;
		Track.SpawnStarterAction -= AddStarterPiece;
		Track.SpawnTrackAction-= SpawnTrack;
		EnemyObjectSpawn.SpawnItem-=spawnItem;
		Track.SpawnItem-= spawnItem;
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// inspawn keeps a second RunEnemySpawn chain from starting. Stopping by name works because the
	/// chain is always started by name.
	/// </summary>
	public void StartSpawning()
	{
		if(!inspawn)
		{
			StartCoroutine("RunEnemySpawn");
			inspawn = true;
		}
	}

	public void StopSpawning()
	{
		if(inspawn)
		{
			StopCoroutine("RunEnemySpawn");
			inspawn = false;
		}
	}

	IEnumerator RunFodderSpawn()
	{
		// Fodder is held back while a boss is live.
		while(bossSpawned && !bossDefeated)
		{//dont spawn fodder while boss active
			yield return null;
		}
		if(!firstSpawn){
			// Reads and stores FodderSpawnTimes.x, so the fodder delay shrinks the same way as
			// SpawnTimes.
			float speed = FodderSpawnTimes.x;
			yield return new WaitForSeconds(speed);
			speed-=FodderSpawnDecreaseTime;
			if(speed < FodderSpawnTimes.y)
			{
				speed = FodderSpawnTimes.y;
			}
			FodderSpawnTimes.x = speed;
		}else{
			yield return new WaitForSeconds(0.75f);
		}
		//use track enemy list and randomly spawn
		Vector3 pos = new Vector3(EnemySpawnPoint.position.x, EnemySpawnPoint.position.y, 0.05f);
		GameObject g = GameObject.Instantiate(FodderEnemy);
		g.transform.position = pos;
		g.transform.parent = EnemyCollection;
		CurrentEnemies.Add(g);
		DataManager.EnemySpawn(g.GetComponent<EnemyDefinition>().ID);
		if(firstFodderSpawn){
			yield return null;
			firstFodderSpawn = false;
		}
		// Each pass starts a new coroutine instead of looping, which keeps the chain running until
		// stopped by name.
		StartCoroutine("RunFodderSpawn");
	}

	IEnumerator RunEnemySpawn()
	{
		while(bossSpawned && !bossDefeated)
		{
			yield return null;
		}
		// The first pass spawns at once, and later passes wait the current delay.
		if(!firstSpawn){
			float speed = SpawnTimes.x;
			yield return new WaitForSeconds(speed);
			speed-=SpawnDecreaseTime;
			if(speed < SpawnTimes.y)
			{
				speed = SpawnTimes.y;
			}
			SpawnTimes.x = speed;
		}
		//use track enemy list and randomly spawn
		Vector3 pos = new Vector3(EnemySpawnPoint.position.x, EnemySpawnPoint.position.y, 0.05f);
		// Random.Range with ints excludes the max, so the roll is 0 to 100 and fodder wins 51 of
		// 101 outcomes.
		int fodderchance = Random.Range(0,101);
		if(fodderchance <= 50)
		{
			GameObject g = HyperPoolingSystem.Instance.CreateItem("SkeletonWarriorFodder",pos);
			CurrentEnemies.Add(g);
		}else{
			// The current set must hold at least one enemy, or the index is out of range.
			int rdm = Random.Range(0,AllTrackSets[CurrentSet].Enemies.Count);
			bool usepool = AllTrackSets[CurrentSet].Enemies[rdm].GetComponent<EnemyDefinition>().usepooling;
			if(usepool){
				GameObject g = HyperPoolingSystem.Instance.CreateItem(AllTrackSets[CurrentSet].Enemies[rdm].name,pos);
				CurrentEnemies.Add(g);
			}else{
				// Only enemies that are not pooled go under EnemyCollection and are reported to
				// DataManager.
				GameObject g = GameObject.Instantiate(AllTrackSets[CurrentSet].Enemies[rdm]);
				g.transform.position = pos;
				g.transform.parent = EnemyCollection;
				CurrentEnemies.Add(g);
				DataManager.EnemySpawn(g.GetComponent<EnemyDefinition>().ID);
			}
		}
		// firstSpawn is cleared only after one more frame, then the next pass uses the timed
		// delay.
		if(firstSpawn){
			yield return null;
			firstSpawn = false;
		}
		StartCoroutine("RunEnemySpawn");
	}

	/// <summary>
	/// Clearing currentboss and bossSpawned lets SpawnBoss's guard create a new boss.
	/// </summary>
	public void ResetBoss()
	{
		bossSpawned = false;
		bossDefeated = false;
		currentboss = null;
	}

	/// <summary>
	/// A boss is created only when none is flagged or the reference is lost. Setting bossDefeated
	/// false pauses both spawn loops.
	/// </summary>
	public void SpawnBoss(Vector3 pos)
	{
		if(!bossSpawned || currentboss == null){
			currentboss = HyperPoolingSystem.Instance.CreateItem("Dracolich", pos);
			bossSpawned = true;
			bossDefeated = false;
		}
	}

	/// <summary>
	/// Every Track must have an ID that is unique within its set, since AddTrack uses
	/// Dictionary.Add, which throws on a repeat.
	/// </summary>
	IEnumerator parseLists()
	{
		yield return null;
		for(int i = 0; i < Tracks.Count; i++)
		{
			Track tr = Tracks[i].GetComponent<Track>();
			if(!AllTrackSets.ContainsKey(tr.SetID))
			{
				AllTrackSets.Add(tr.SetID,new TrackSet());
			}
			AllTrackSets[tr.SetID].AddTrack(Tracks[i]);
		}
		for(int i = 0; i < Enemies.Count; i++)
		{
			EnemyDefinition ed = Enemies[i].GetComponent<EnemyDefinition>();
			if(!AllTrackSets.ContainsKey(ed.SetID))
			{
				AllTrackSets.Add(ed.SetID,new TrackSet());
			}
			AllTrackSets[ed.SetID].AddEnemy(Enemies[i]);
		}
		Loadedall = true;
		yield return null;
	}

	/// <summary>
	/// Retries the starter reset once the pool has finished resetting.
	/// </summary>
	IEnumerator PoolingResetStarterReset()
	{
		while(HyperPoolingSystem.Instance.InReset)
		{
			yield return null;
		}
		AddStarterReset();
	}

	/// <summary>
	/// Waits out a pool reset and then retries SpawnTrack with the same piece.
	/// </summary>
	IEnumerator PoolingResetTrack(Track t)
	{
		while(HyperPoolingSystem.Instance.InReset)
		{
			yield return null;
		}
		SpawnTrack(t);
	}

	/// <summary>
	/// t is the piece that raised SpawnTrackAction, and the new piece starts at its end. For
	/// example, t at x=40 with length 20 puts the next piece at x=60.
	/// </summary>
	void SpawnTrack(Track t)
	{
		if(HyperPoolingSystem.Instance.InReset)
		{
			StartCoroutine("PoolingResetTrack",t);
		}else{
			// Before t becomes current, the previous piece's objects, the piece itself and the
			// enemies from two pieces back are returned.
			if(CurrentTrack != null)
			{
				CleanCurrentEnemies();
				CurrentTrack.RemoveObjects();
				HyperPoolingSystem.Instance.RemoveItem(CurrentTrack.gameObject);
				usedtracks.Remove(CurrentTrack.gameObject);
			}
			CurrentTrack = t;
			float pos = t.transform.position.x + t.TrackLength;
			int rdmindx = Random.Range(0,CurrentTrack.CompatibleTracks.Count);
			int id = CurrentTrack.CompatibleTracks[rdmindx];
			// While a boss is live, the next piece is forced to the boss track.
			if(bossSpawned && !bossDefeated)
			{
				id = -10;//boss track
			}
			// The boss roll applies only to boss-compatible pieces when no boss is flagged. After
			// 120 of run duration the cap is 30, so 31 of 101 rolls pick the boss track, and
			// otherwise 11 of 101 do.
			if(t.BossCompatible && t.ID!=-10 && !bossSpawned)
			{
				int cap = (ActiveRunData.Instance.Duration > 120) ? 30 : 10;
				int chance = Random.Range(0,101);
				if(chance <= cap)
				{
					id = -10;
					ResetBoss();//make sure we can spawn the boss again
				}
			}
			// Pieces -10, 100 and 3 never start the enemy chain, and other pieces start it only if
			// it is not already running.
			if(id != -10 && id != 100 && id != 3 && !inspawn)
			{
				StartSpawning();
			}
			// The chosen ID must be a key in the current set, or the lookup throws.
			GameObject nt = HyperPoolingSystem.Instance.CreateItem(AllTrackSets[CurrentSet].TrackPieces[id].name,new Vector3(pos,0,0));

			usedtracks.Add(nt);
			nt.GetComponent<Track>().CreateAllObjects();
		}

	}

	/// <summary>
	/// Enemies live for two piece swaps. Those spawned before the previous swap are removed now,
	/// and those spawned since become the next batch. The null check skips objects already
	/// destroyed.
	/// </summary>
	private void CleanCurrentEnemies()
	{
		if(PastEnemies.Count > 0)
		{
			List<GameObject> destroylist = new List<GameObject>();
			List<GameObject> poollist = new List<GameObject>();

			for(int i = 0; i < PastEnemies.Count; i++)
			{
				if(PastEnemies[i]!=null)
				{
					EnemyDefinition ed = PastEnemies[i].GetComponent<EnemyDefinition>();
					if(ed!=null)
					{
						if(ed.usepooling)
						{
							poollist.Add(PastEnemies[i]);
						}else
						{
							destroylist.Add(PastEnemies[i]);
						}
					}else{
						destroylist.Add(PastEnemies[i]);
					}
				}
			}
			for(int i = 0; i < poollist.Count; i++)
			{
				HyperPoolingSystem.Instance.RemoveItem(poollist[i]);
			}
			for(int i = 0; i < destroylist.Count; i++)
			{
				Destroy(destroylist[i]);
			}
		}
		PastEnemies = CurrentEnemies;
		CurrentEnemies = new List<GameObject>();
	}

	IEnumerator addstarter(float pos, GameObject tt)
	{
		// The pool must be out of reset and ready, and the track sets loaded, before a piece can
		// be created.
		while(HyperPoolingSystem.Instance.InReset)
		{
			yield return null;
		}
		while(!HyperPoolingSystem.Instance.ready)
		{
			yield return null;
		}
		while(!Loadedall)
		{
			yield return null;
		}
		// StarterTrack is stored here so AddStarterReset can replay the start at x=0.
		StarterTrack = tt;
		Track curt = tt.GetComponent<Track>();
		// Until the tutorial is seen, the piece after the starter is always ID -1 in the current
		// set.
		if(!OptionsManager.Instance.SawTutorial){
			string subname = AllTrackSets[CurrentSet].TrackPieces[-1].name;
			GameObject sendtrack = HyperPoolingSystem.Instance.CreateItem(subname,new Vector3(pos,0,0));
			sendtrack.GetComponent<Track>().CreateAllObjects();
		}else
		{
			int rdm = Random.Range(0,curt.CompatibleTracks.Count);//recedes the track ID
			int trackid = curt.CompatibleTracks[rdm];
			GameObject newtrack = HyperPoolingSystem.Instance.CreateItem(AllTrackSets[CurrentSet].TrackPieces[trackid].name,new Vector3(pos,0,0));
			newtrack.GetComponent<Track>().CreateAllObjects();
		}
	}

	private void AddStarterReset()
	{
		if(HyperPoolingSystem.Instance.InReset)
		{
			StartCoroutine("PoolingResetStarterReset");
		}else{
			// Children are deactivated, pieces returned and lists cleared before the pool resets.
			// Every child of EnemyCollection must carry an EnemyDefinition. Destroy takes effect
			// at the end of the frame, so the loop over the transform still completes.
			foreach(Transform t in transform)
			{
				t.gameObject.SetActive(false);
			}
			foreach(GameObject g in usedtracks)
			{
				HyperPoolingSystem.Instance.RemoveItem(g);
			}
			CleanCurrentEnemies();
			HyperPoolingSystem.Instance.ResetLists();
			usedtracks.Clear();

			foreach(Transform t in EnemyCollection)
			{
				EnemyDefinition ed = t.gameObject.GetComponent<EnemyDefinition>();
				if(ed.usepooling)
				{
					PoolingSystem.DestroyAPS(t.gameObject);
				}else{
					Destroy(t.gameObject);
				}
			}
			// The boss flags and spawn delay return to their starting values before the starter is
			// rebuilt.
			SpawnTimes.x = starterSpeed;
			CurrentTrack = null;
			bossSpawned = false;
			bossDefeated = false;
			StartCoroutine(addstarter(0,StarterTrack));
		}
	}

	/// <summary>
	/// Unlike AddStarterReset, this keeps the current spawn delay and enemy lists, and it places
	/// the Crypt01 piece at pos instead of a starter.
	/// </summary>
	public void ResetTracks(float pos)//after boss
	{
		foreach(Transform t in transform)
		{
			t.gameObject.SetActive(false);
		}
		foreach(GameObject g in usedtracks)
		{
			HyperPoolingSystem.Instance.RemoveItem(g);
		}
		HyperPoolingSystem.Instance.ResetLists();
		usedtracks.Clear();
		foreach(Transform t in EnemyCollection)
		{
			EnemyDefinition ed = t.gameObject.GetComponent<EnemyDefinition>();
			if(ed.usepooling)
			{
				PoolingSystem.DestroyAPS(t.gameObject);
			}else{
				Destroy(t.gameObject);
			}
		}
		CurrentTrack = null;
		bossSpawned = false;
		bossDefeated = false;
		HyperPoolingSystem.Instance.CreateItem("Crypt01",new Vector3(pos,0,0));
		DataManager.Instance.ResumePortal();//so we can come back
	}

	private void AddStarterPiece(float pos, GameObject tt)//send pos so we can make tracks fit
	{
		StartCoroutine(addstarterpiece(pos,tt));
	}

	/// <summary>
	/// Waits until the PlayMaker gameplay FSM reports the character loaded.
	/// </summary>
	IEnumerator addstarterpiece(float pos, GameObject tt)
	{
		//wait for playmaker
		while(!gameplaymanager.FsmVariables.GetFsmBool("CharacterLoaded").Value)
		{
			yield return null;
		}
		StartCoroutine(addstarter(pos,tt));
	}

	private void AddPoolingOBJ(GameObject g)
	{
		PoolingSystem.PoolingItems p = new PoolingSystem.PoolingItems();
		// Each entry asks for 10 pooled copies of the prefab and is collected in pi.
		p.amount = 10;//seems good
		p.prefab = g;
		pi.Add(p);
	}

	IEnumerator objectCheck(Transform p, int ObjectIndex)
	{
		while(!Loadedall)
		{
			yield return null;
		}
		_createobject(p,ObjectIndex);
	}

	private void _createobject(Transform p, int ObjectIndex)
	{
		// A negative ObjectIndex picks a random prefab from Objects, and any other value is used
		// as the index.
		int rdm = (ObjectIndex >= 0) ? ObjectIndex : Random.Range(0,Objects.Count);
		ps.InstantiateAPS(Objects[rdm].name,p.position,new Quaternion(),p.gameObject);
	}

	private void CreateObject(Transform p, int ObjectIndex)
	{
		// If Objects is empty, the request is dropped.
		if(Objects.Count>0)
		{
			StartCoroutine(objectCheck(p,ObjectIndex));
		}
	}

	IEnumerator enemyCheck(List<Transform> spawns, int count)
	{
		while(!Loadedall)
		{
			yield return null;
		}
		// Picks at most one enemy per spawn point. Used points are removed from the caller's list,
		// so no point gets two enemies.
		if(count > spawns.Count)
		{
			count = spawns.Count;
		}
		for(int i = 0; i < count; i++)
		{
			int rdm = Random.Range(0,spawns.Count);
			Vector3 pos = spawns[rdm].position;
			int rdm2 = Random.Range(0,AllTrackSets[CurrentSet].Enemies.Count);
			bool usepool = AllTrackSets[CurrentSet].Enemies[rdm2].GetComponent<EnemyDefinition>().usepooling;
			if(usepool){
				ps.InstantiateAPS(AllTrackSets[CurrentSet].Enemies[rdm2].name,pos, new Quaternion(), spawns[rdm].gameObject);
			}else{
				GameObject g = GameObject.Instantiate(AllTrackSets[CurrentSet].Enemies[rdm2]);
				g.transform.position = pos;
				g.transform.parent = spawns[rdm];
			}
			spawns.RemoveAt(rdm);
		}
	}

	private void CreateEnemy(List<Transform> spawns, int count)//number to spawn
	{
		// Enemy requests from pieces are honored only while UseSpawns is set.
		if(UseSpawns)
		{
			StartCoroutine(enemyCheck(spawns,count));
		}
	}

	private void spawnItem(string name, Vector3 pos)
	{
		// The created item is not tracked, so track and run resets do not return it.
		HyperPoolingSystem.Instance.CreateItem(name,pos);
	}

	public void EnableBGCam(bool b)//enable the bg cam!!!
	{
		DataManager.Instance.EnableBGCam(b);
	}

}
