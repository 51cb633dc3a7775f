using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public sealed class HyperPoolingSystem : MonoBehaviour {

	/// <summary>
	/// Objects are grouped by prefab name; removal finds the group through the returned object's
	/// name.
	/// </summary>
	[System.Serializable]
	public class HyperPoolList
	{
		public GameObject OriginalObject;
		public int SpawnCount;
		public List<GameObject> Available;
		public List<GameObject> InUse;
	}

	[System.Serializable]
	public class HPItem
	{
		public GameObject Prefab;
		public int SpawnCount;
	}

    public HPItem[] PrefabItems;
	public int DefaultSpawnCount = 10;
	public bool CanGrow = true;

	public Hashtable MasterList = new Hashtable();

	public static HyperPoolingSystem Instance;

	public bool ready;

    int totalObjects;
    int loadedObjects;
    public float PercentLoaded;

    public bool InReset;

	void Awake()
	{
		Instance = this;
	}


	void Start()
	{
		// The pool survives scene loads, so it is built only once.
		DontDestroyOnLoad(gameObject);

        

		StartCoroutine("CreateOnStart");
        
	}

	IEnumerator CreateOnStart()
	{
	

		//new collections object for nicer heirarchy
		var col = new GameObject();
        col.name = "HyperCollections";
        col.transform.parent = transform;
        col.transform.localPosition = Vector3.zero;


		MasterList = new Hashtable();

        totalObjects = PrefabItems.Length;
        
		for (int i = 0; i< PrefabItems.Length; i++)
		{
			createitems(PrefabItems[i]);
            loadedObjects++;
                // Goes from 0 to 1 as each prefab finishes, one per frame; 2 of 4 gives 0.5.
                PercentLoaded = ((float)loadedObjects/(float)totalObjects);

            yield return null;
		}

        yield return null;
        ready = true;

	}

	/// <summary>
	/// Unlike CreateOnStart, this builds everything in one frame without the folder object or the
	/// ready flag.
	/// </summary>
	void CreateAllItems()
	{
	
		MasterList = new Hashtable();

		for (int i = 0; i< PrefabItems.Length; i++)
		{
			createitems(PrefabItems[i]);
		}

	}

	void createitems(HyperPoolingSystem.HPItem item)
	{
		//get the directory
		var collections = gameObject.transform.FindChild("HyperCollections");

		//make a new list object
		var newobj = new HyperPoolingSystem.HyperPoolList();

		//set defaults

		newobj.OriginalObject = item.Prefab;

		//spawncount 0 = use default.
		newobj.SpawnCount = item.SpawnCount == 0 ? DefaultSpawnCount : item.SpawnCount;
		newobj.InUse = new List<GameObject>();
		newobj.Available = new List<GameObject>();
		

		//create the folder object
		var folder = new GameObject();
		folder.name = newobj.OriginalObject.name;
		folder.transform.parent = collections;
		folder.transform.localPosition = Vector3.zero;

		for (int i = 0; i< newobj.SpawnCount; i++)
		{
			var q = GameObject.Instantiate(newobj.OriginalObject);
			q.name = newobj.OriginalObject.name;

			//set heirarchy
			q.transform.parent = folder.transform;

			//turn it off
			q.SetActive(false);

			//add to available status
			newobj.Available.Add(q);
		}

		
		// Hashtable.Add throws if two prefabs share a name.
		MasterList.Add(newobj.OriginalObject.name, newobj);
        
        
        
	}


	IEnumerator waitToCreate(string name, Vector3 placement)
	{
		while(ready == false)
		{
			yield return null;
		}

		CreateItem(name, placement);
	}
	//create an item for use elsewhere
	public GameObject CreateItem(string name, Vector3 placement)
	{

		// Returns null even though the object is created later, so the caller never receives that
		// object.
		if(ready == false)
		{
			//wait until ready to call again
			StartCoroutine( waitToCreate(name, placement));
			return null;
		}
		if(MasterList.ContainsKey(name))
		{
			var poolList = (HyperPoolingSystem.HyperPoolList)MasterList[name];

			if(poolList.Available.Count > 0)
			{
				// Takes the first free object; its position is set before activation so OnEnable
				// sees the new spot.
				var g = poolList.Available[0];
				poolList.InUse.Add(g);
				poolList.Available.Remove(g);
				g.transform.position = placement;
				g.SetActive(true);
				
				MasterList[name] = poolList;
				return g;
			}
			else
			{
				//can we create more
				if(CanGrow == true)
				{
					//create it
					var g= GameObject.Instantiate(poolList.OriginalObject);
					g.name = poolList.OriginalObject.name;
					//heirarchy
					g.transform.parent = gameObject.transform;
					
					g.transform.position = placement;
					
					
					g.SetActive(true);
					
					//add to use list
					poolList.InUse.Add(g);
					
					//store change
					MasterList[name] = poolList;
					
					return g;
				}
				else
				{
					//dont grow, return null
					Debug.LogWarning("No available items and list cannot grow for item: " + name);
					return null;
				}
				
			}
		}
		else
		{
			Debug.LogWarning("No Key found by the name of: " + name);
			return null;
		}
	}

	//remote an item to the available list
	public void RemoveItem(GameObject g)
	{
		if(g != null)
		{

			//find the list
			if(MasterList.ContainsKey(g.name))
			{
				var poolList = (HyperPoolingSystem.HyperPoolList)MasterList[g.name];

				//find the item in the lsit
				int index = poolList.InUse.FindIndex(x => x == g);

				if(index >= 0)
				{
					//deactivate
					g.SetActive(false);

					//remove from in use
					poolList.InUse.Remove(g);
					
					//add to available
					poolList.Available.Add(g);
		
				}

				
			}
			else
			{
				Debug.LogWarning("No Key found by the name of: " + g.name);
			}

		}
	}

	//remove all items so we can move on gracefully
	public void ResetLists()
	{
		InReset = true;
        
		//loop everything
		foreach(var y in PrefabItems)
		{
			var pname = y.Prefab.name;
			//find the list
			if(MasterList.ContainsKey(pname))
			{
				var poolList = (HyperPoolingSystem.HyperPoolList)MasterList[pname];


				//remove all InUse items
				//turn off both lists
				if(poolList.InUse.Count > 0)
				{
					// Iterates backwards because entries are removed inside the loop.
					for(int i = poolList.InUse.Count - 1; i >= 0; i--)
					{
						var g = poolList.InUse[i];

						// Destroyed objects stay in InUse and are never returned to the free list.
						if(g != null)
						{
							
							//deactivate
							g.SetActive(false);
							
							//remove from in use
							poolList.InUse.Remove(g);
							
							//add to available
							poolList.Available.Add(g);
							
						
							
						}
					}
                
				}

                //turn everything off
				//deactivate everything in available list
				for (int i = 0;i< poolList.Available.Count;i++)
				{
					var g = poolList.Available[i];
					g.SetActive(false);

				}
                


			}
			else
			{
				Debug.LogWarning("No Key found by the name of: " + pname);
			}
		}
        
        
		InReset = false;
	}


}
