using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{
	public GameObject StartingTerrain; 

	public List<GameObject> terrains = new List<GameObject>();                 // Prefab for gameobjects

	public List<GameObject> spawnedterrains = new List<GameObject>();          // Store spawned gameobjects here

    public float objWidth;
    public float count;   // number of objects to generate

    private int currentcount = 1;

	public Text dist;   // distance to display

	public CharacterController2D player;    // used to calculate Distance, Gets player transform

	public float DistanceScaling = 0.5f;    // to scale distance


	public static event Action<GameObject> createsegment;       // Action N' events to create segments, So we do NOT need to call it in character script

	void Start()
	{
    }
		
	void Update()
	{
        // Distance shown is the player's x position times DistanceScaling, rounded to whole
        // metres; at x = 40 with the default 0.5 it reads "Distance: 20m".
        var x = Mathf.RoundToInt(player.gameObject.transform.position.x * DistanceScaling);
		dist.text = "Distance: " + x + "m";

    }

    private void OnEnable()		// Applying Action to create a segment to OnEnable()	
	{
		createsegment += SpawnSegment;
	}
    private void OnDisable()	// Removing Action to create a segment in OnDisable()	
	{
        createsegment -= SpawnSegment;
    }

    /// <summary>
    /// Static entry point so callers need no SpawnManager reference; it does nothing while no
    /// enabled SpawnManager is subscribed.
    /// </summary>
    public static void CreateSegment(GameObject g)		// a func whereby if action is created spawn a new segment
	{
        if(createsegment != null)
		createsegment(g);
	}

	void SpawnSegment(GameObject currentTerrain)		// Action, which on call spawns a new segment
	{
		Debug.Log ("running action");
		// One prefab is picked per call, and every piece in this batch uses it. Range is
		// upper-exclusive; an empty terrains list fails at the Instantiate below.
		int rand = UnityEngine.Random.Range(0, terrains.Count);    // to randomly spawn terrain from the list of prefabs provided

		// Reset so the first new piece sits one width past currentTerrain instead of continuing
		// from the previous batch.
		currentcount = 1;				// Set current counter to 1

		// The oldest pieces are removed until no more than count remain, as count new ones follow;
		// StartingTerrain is destroyed on the first removal and skipped afterwards.
		while(spawnedterrains.Count > count)                          //  While more terrains than count are spawned, Destroy the first one so that every time terrains doesn't keep on increasing
		{
			Destroy(spawnedterrains[0]);
			if (StartingTerrain != null)
				Destroy (StartingTerrain);
			spawnedterrains.RemoveAt (0);
		}
		Debug.Log(currentTerrain.name);
		GameObject currentObject=currentTerrain;	// store the current terrain in a temporary variable

		// count is a float, so a fractional value rounds the piece count up: 2.5 spawns three.
		for(int i=0;i<count;i++)			// Run a loop for the number of times provided by count and spawn prefabs
		{
			// With objWidth 10 and count 3, pieces land at +10, +20 and +30 on x from
			// currentTerrain.
			float pos = (currentcount*objWidth) ;				// Set spawning position
			Vector3 temp =  currentObject.transform.position;		// Start from the current terrain's position
			temp.x += pos;
            GameObject obj = Instantiate(terrains[rand]);			// Instantiate a prefab
            obj.transform.position = temp;                                      // Set your prefab's position
            obj.name = terrains[rand].name;                                     // set name of prefab so that it does not carry the clone suffix
            obj.SetActive(true);
            spawnedterrains.Add(obj);                                           // add the prefabs to list to keep track of what are the spawned gameObject. Used to destroy old prefabs as new ones are spawned

            currentcount ++;
        }
    }
}
