using UnityEngine;

/// <summary>
/// Spawns the next terrain segment once, the first time the player enters this trigger.
/// </summary>
public class duplicateLogic : MonoBehaviour {

    public GameObject terrain;

	//width of the sprite
    public float objWidth;

    private int currentcount;

    public float count;

    public bool spawned;

    //player to compare to the Collider here
    public CharacterController2D player;

	// Use this for initialization
    void Start()
    {
        spawned = false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

   void OnEnable()
    {
        // The player's trigger event is routed here, so this handler runs for the player's
        // contacts as well as Unity's own callback.
        player.onTriggerEnterEvent += OnTriggerEnter2D;
    }

    void OnDisable()
    {
        player.onTriggerEnterEvent -= OnTriggerEnter2D;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !spawned)
        {
            // Set before spawning so a repeat contact can't create a second segment.
            spawned = true;
            Debug.Log("called action");
            SpawnManager.CreateSegment(terrain);
        }
    }
}
