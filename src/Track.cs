using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Track piece in the endless level. ID 0 is the starter, -1 the tutorial piece, -10 the boss
/// track; pieces below -1 leave rune chance at zero.
/// </summary>
public class Track : MonoBehaviour 
{
	public int ID;
	public string TrackName;
	public float TrackLength = 0f;
	public string Description;
	public int SetID = 0;//tells us which set the crates are from;
	public List<int> CompatibleTracks;//tells us which tracks can go in after this one, 
	public bool BossCompatible;//we can check to see if boss appears frequently base on this
	public bool IsUnderground = false;
	public bool IsUnderWorld = false;


	public GameObject BrimetroTrack;
	public GameObject SpawnPoints;
	public GameObject Objects;
	public GameObject Currency;
	public GameObject Coins;

	/// <summary>
	/// Static events shared by every piece; TrackManagment subscribes in OnEnable, so a piece
	/// raising one with no listener does nothing.
	/// </summary>
	public static System.Action<Transform, int> SpawnObjectAction;//gettting event from scene object for spawning an object to this track piece
	public static System.Action<List<Transform>, int> SpawnEnemyAction;
	public static System.Action<float, GameObject> SpawnStarterAction;
	public static System.Action<Track> SpawnTrackAction;
	public static System.Action<string, Vector3> SpawnItem;

	private List<GameObject> spawnedEnemies;
	private List<GameObject> spawnedObjects;
	private List<GameObject> spawnedVillagers;
	private List<string> ObjList;
	private List<string> Breakables;
	private List<string> Traps;
	private int goldchance = 0;
	private int goldlevel = 0;
	private bool isready = false;
	private int rchance = 0;

	/// <summary>
	/// BrimetroTrack must be assigned in the inspector, because the lookups here only fill locals and
	/// never the fields.
	/// </summary>
	void Start () 
	{
		if(BrimetroTrack == null)
		{
			Transform t = transform.FindChild("track");
		}
		if(ID!=0 && ID >= -1){
			if(SpawnPoints == null)//flying spawn locs
			{
				Transform t = transform.FindChild("SpawnPoints");
			}
			if(Objects == null)
			{
				Transform t = transform.FindChild("Objects");
			}
			if(Currency == null)
			{
				Transform t = transform.FindChild("Currency");
			}
			if(Coins == null)
			{
				Transform t = transform.FindChild("Coins");
			}
		}
		Brimetro2D_Path f = BrimetroTrack.GetComponent<Brimetro2D_Path>();
		int last = f.pathVerts.Count;
		// Length is the x of the last path vertex, so the path must start at local x 0 and end
		// furthest right; an empty path throws here.
		TrackLength = f.pathVerts[last-1].x;//get the x length or just this
		SetObjectList();//these are the items spawned
		SetBreakables();//this list is going to be part of a lsit system to pick random itesm
		SetTraps();
		if(ID >= -1){
			setRChance();
		}
		spawnedObjects = new List<GameObject>();//this lsit is to be destroyed
		isready = true;
	}

	/// <summary>
	/// Awake runs before Start, so TrackLength is still its inspector value when the starter
	/// reports it here.
	/// </summary>
	void Awake()
	{
		if(ID == 0)//starter
		{
			if(SpawnStarterAction!=null)
			{
				SpawnStarterAction(TrackLength,gameObject);
			}
		}
	}

	/// <summary>
	/// Rune chance is the inventory base plus a bonus that shrinks as runes are collected: with 1
	/// rune b is 5 and adds 4, with 5 runes b is 1 and adds 2. At 6 or more runes, or a negative
	/// count, nothing is added.
	/// </summary>
	private void setRChance()
	{
		rchance = InventorySystem.Instance.RuneChance;
		int b = 6 - ActiveRunData.Instance.RuneCount;
		int count = 0;
		switch(b)
		{
		case 6://max
			count = 4;
			break;
		case 5:
			count = 4;
			break;
		case 4:
			count = 4;
			break;
		case 3:
			count = 3;
			break;
		case 2:
			count = 3;
			break;
		case 1:
			count = 2;
			break;
		}
		rchance+=count;
	}

	private void SetBreakables()
	{
		Breakables = new List<string>();
		Breakables.Add("box");
	}

	private void SetObjectList()
	{
		ObjList = new List<string>();
		ObjList.Add("Magnet");
		ObjList.Add("SingleCoin");
		ObjList.Add("GodMode");
	}

	private void SetTraps()
	{
		Traps = new List<string>();
		Traps.Add("firemound");
	}

	/// <summary>
	/// Safe to call before Start has run: it waits a frame at a time for isready, then runs again.
	/// </summary>
	public void CreateAllObjects()
	{
		if(!isready){
			StartCoroutine("waitforready");
			return;
		}
		if(ID!=0){
			SpawnItems();
			spawnEnemies(true);//this sets whether we will spawn from points or use managment to spawn
			SpawnVillagers();
			SpawnCoins();
			SpawnTraps();
			// The boss track spawns the boss at its SpawnPoints position, so that object must
			// exist on ID -10 pieces.
			if(ID == -10)
			{
				TrackManagment.Instance.SpawnBoss(SpawnPoints.transform.position);
			}
		}else
		{
			if(SpawnStarterAction!=null)
			{
				SpawnStarterAction(TrackLength,gameObject);
			}
		}
	}

	IEnumerator spawnboss()
	{
		yield return null;
		TrackManagment.Instance.SpawnBoss(SpawnPoints.transform.position);
	}

	IEnumerator waitforready()
	{
		while(!isready)
		{
			yield return null;
		}
		CreateAllObjects();
	}

	/// <summary>
	/// Maps gold level 0 to 5 to a percent chance and a coin group L1 to L3; any other level keeps
	/// the previous values.
	/// </summary>
	private void setgoldints(int currentlevel)
	{
		switch(currentlevel)
		{
		case 0:
			goldchance = 30;
			goldlevel = 1;
			break;
		case 1://lvl1
			goldchance = 40;
			goldlevel = 1;
			break;
		case 2:
			goldchance = 60;
			goldlevel = 2;

			break;
		case 3://lvl2
			goldchance = 70;
			goldlevel = 2;
			break;

		case 4:
			goldchance = 80;
			goldlevel = 3;
			break;
		case 5://lvl3
			goldchance = 100;
			goldlevel = 3;
			break;
		}
	}

	/// <summary>
	/// Random.Range(0,101) gives 0 to 100 inclusive, so a chance of 100 always passes and 30 passes
	/// 31 times in 101.
	/// </summary>
	private void SpawnCoins()
	{
		setgoldints(InventorySystem.Instance.CurrentGoldLevel);
		int i = Random.Range(0,101);
		if(i <= goldchance){
			if(Coins.transform.childCount > 0)
			{
				List<Transform> spawns = new List<Transform>();
				switch(goldlevel)
				{
				case 1:
					// Assumes the Coins object has a child with this name; if it is missing,
					// childCount throws.
					Transform t1 = Coins.transform.FindChild("L1");
					if(t1.childCount > 0)
					{
						for(int i2 = 0; i2 < t1.childCount; i2++)
						{
							spawns.Add(t1.GetChild(i2));
						}
					}
					break;
				case 2:
					Transform t2 = Coins.transform.FindChild("L2");
					if(t2.childCount > 0)
					{
						for(int i2 = 0; i2 < t2.childCount; i2++)
						{
							spawns.Add(t2.GetChild(i2));
						}
					}
					break;
				case 3:
					Transform t3 = Coins.transform.FindChild("L3");
					if(t3.childCount > 0)
					{
						for(int i2 = 0; i2 < t3.childCount; i2++)
						{
							spawns.Add(t3.GetChild(i2));
						}
					}
					break;
				}
				// Every pooled coin is recorded so RemoveObjects can return it when the piece is
				// recycled.
				for(int i2 = 0; i2 < spawns.Count; i2++)
				{
					GameObject g = HyperPoolingSystem.Instance.CreateItem("SingleCoin",spawns[i2].position);
					spawnedObjects.Add(g);
				}
			}
		}
	}
	
	private void SpawnItems()
	{
		int index = 0;
		int chance = 50;
		if(Objects == null)
		{
			Objects = transform.FindChild("Objects").gameObject;
		}
		if(Objects.transform.childCount > 0)
		{
			for(int i = 0; i < Objects.transform.childCount; i++)
			{
				// Range(0,100) with <= 50 gives 51 of 100 slots a box.
				int b = Random.Range(0,100);
				if(b <= chance){
					int rdm = Random.Range(0,Breakables.Count);
					GameObject g = HyperPoolingSystem.Instance.CreateItem(Breakables[rdm],Objects.transform.GetChild(i).position);
					spawnedObjects.Add(g);
				}
			}
		}
	}

	private void spawnEnemies(bool usePoints)//if we spawn points then pick from a list of spawn points
	{
		//not used here
	}

	/// <summary>
	/// For each Currency slot, the underworld piece 110 always gives a scared villager. Elsewhere a
	/// rune roll comes first, then the item roll only if the rune roll fails.
	/// </summary>
	private void SpawnVillagers()
	{
		int itemchance = InventorySystem.Instance.ItemChance;
		if(Currency.transform.childCount > 0)
		{
			for(int i = 0; i < Currency.transform.childCount; i++)
			{
				bool spawn = true;
				string ItemName = string.Empty;
				Vector3 pos = Currency.transform.GetChild(i).position;
				if( IsUnderWorld && ID == 110){
					ItemName = "ScaredVillager";
				}else{
					int r = Random.Range(0,101);
					if(r <= rchance && !IsUnderWorld)
					{
						
						// With six runes already held, no rune spawns; the rune button is enabled
						// instead.
						if(ActiveRunData.Instance.RuneCount >= 6)
						{
							spawn = false;
							DataManager.Instance.RuneButton.interactable = true;
						}else{
							ItemName = "Rune";
						}
					}else{
						
						int rdm2 = Random.Range(0,101);
						if(rdm2 <= itemchance){
							int i2 = Random.Range(0,ObjList.Count);
							ItemName = ObjList[i2];
						}else{
							spawn = false;
						}
					}
					
				}
				if(spawn){
					GameObject g = HyperPoolingSystem.Instance.CreateItem(ItemName ,Currency.transform.GetChild(i).position);
					spawnedObjects.Add(g);
				}
			}
		}
	}

	public void SpawnTraps()
	{
		Transform t = transform.FindChild("Traps");
		if(t!=null && t.childCount > 0)
		{
			for(int i = 0; i < t.childCount; i++)
			{
				int roll = Random.Range(0,101);
				if(roll <= 50)
				{
					int rdm = Random.Range(0,Traps.Count);
					// Underground pieces always use stalagmites and ignore the trap list.
					if(IsUnderground)
					{
						GameObject g = HyperPoolingSystem.Instance.CreateItem("Stalagmite",t.GetChild(i).position);
						spawnedObjects.Add(g);
					}else{
						GameObject g = HyperPoolingSystem.Instance.CreateItem(Traps[rdm],t.GetChild(i).position);
						spawnedObjects.Add(g);
					}
				}
			}
		}	
	}

	public void SpawnNewTrack()
	{
		if(SpawnTrackAction != null)
		{
			SpawnTrackAction(this);
		}
	}

	/// <summary>
	/// Returns everything this piece spawned to the pool and starts a fresh list, so a reused piece
	/// begins empty.
	/// </summary>
	public void RemoveObjects()//called by track managment
	{
		for(int i = 0; i < spawnedObjects.Count; i++)
		{
			HyperPoolingSystem.Instance.RemoveItem(spawnedObjects[i]);
		}
		spawnedObjects.Clear();
		spawnedObjects = new List<GameObject>();
	}

	/// <summary>
	/// Without a listener the item is loaded from Resources/Objects and instantiated inactive, then
	/// placed and enabled, so its OnEnable sees the final position.
	/// </summary>
	private void sendItem(string name, Vector3 pos)
	{
		if(SpawnItem!=null)
		{
			SpawnItem(name,pos);
		}else{
			GameObject g = GameObject.Instantiate(Resources.Load("Objects/"+name)) as GameObject;
			g.SetActive(false);
			g.transform.position = pos;
			g.SetActive(true);
		}

	}

}
