/*
 * Describes one track segment and fills it when enabled. OnEnable clears anything it spawned
 * before, drops boxes on the Objects children and villagers on the Currency children, then sets
 * IsReady, which TrackManager waits on before laying the next piece. Start takes the piece's
 * length from its Brimetro path when flagged and fills CompatibleTracks from EndLevel. Spawned
 * objects are kept in cleanupObjects and destroyed on disable. spawnEnemies places enemies through
 * TrackManager.SpawnEnemy, either on a share of the SpawnPoints children or at random x positions
 * along the piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackPiece : MonoBehaviour {

    public TrackDefinitions.TrackLevel Level;
    public TrackDefinitions.TrackLevel EndLevel;
    /// <summary>
    /// Filled in Start from EndLevel; TrackManager picks the next piece's level from this list.
    /// </summary>
    public List<TrackDefinitions.TrackLevel> CompatibleTracks = new List<TrackDefinitions.TrackLevel>();
    public TrackDefinitions.TrackDifficulty Difficulty;
    public TrackDefinitions.TrackSet Set;
    public TrackDefinitions.TrackEnemySpawnType SpawnType;
    public bool IsBossTrack;
    public bool SpawnCurrency;
    public bool IsBrimetro;

    /// <summary>
    /// Set at the end of OnEnable; TrackManager's spawnpieces loops until it is true.
    /// </summary>
    public bool IsReady = false;

    public GameObject Track;
    public GameObject Platforms;
    public GameObject Triggers;
    public GameObject SpawnPoints;
    public GameObject Currency;
    public GameObject Objects;
    public GameObject Traps;

    /// <summary>
    /// The distance along x from this piece's position to where the next piece begins.
    /// </summary>
    public float TrackLength;

    List<GameObject> cleanupObjects = new List<GameObject>();

    GamePlayManager gm;

    // Use this for initialization
    void Start () {
        if (this.Track == null) { this.transform.FindChild("Track"); }
        if (Platforms == null) { this.transform.FindChild("Platforms"); }
        if (Triggers == null) { this.transform.FindChild("Triggers"); }
        if (SpawnPoints == null) { this.transform.FindChild("SpawnPoints"); }
        if (Currency == null) { this.transform.FindChild("Currency"); }
        if (Objects == null) { this.transform.FindChild("Objects"); }
        if (Traps == null) { this.transform.FindChild("Traps"); }

        if (IsBrimetro)
        {
            // For Brimetro2D pieces, the length is the x of the last path vertex, which overrides the
            // inspector value; the path needs at least one vertex.
            Brimetro2D_Path path = this.Track.GetComponent<Brimetro2D_Path>();
            int count = path.pathVerts.Count;
            TrackLength = path.pathVerts[count - 1].x;
        }
        
        cleanupObjects = cleanupObjects ?? new List<GameObject>();

        // Each end level allows itself, every lower level and all; for example, EndLevel two gives
        // {all, one, two}. An EndLevel of all matches no case and adds nothing.
        switch (EndLevel)
        {
            case TrackDefinitions.TrackLevel.one:
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.all);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.one);
                break;
            case TrackDefinitions.TrackLevel.two:
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.all);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.one);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.two);
                break;
            case TrackDefinitions.TrackLevel.three:
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.all);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.one);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.two);
                CompatibleTracks.Add(TrackDefinitions.TrackLevel.three);
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void Awake()
    {
        
    }

    void OnEnable()
    {
        // Clears anything left from an earlier enable so spawns don't stack on re-activation.
        if (cleanupObjects.Count > 0) { cleanall(); }
        SpawnItems();
        SpawnVillagers();
        IsReady = true;
    }

    void OnDisable()
    {
        cleanall();
    }

    void cleanall()
    {
        // Destroys each tracked object, then starts a fresh list so the next enable begins empty.
        for (int i = 0; i < cleanupObjects.Count; i++)
        {
            GameObject.Destroy(cleanupObjects[i]);
        }
        cleanupObjects.Clear();
        cleanupObjects = new List<GameObject>();
    }

    void SpawnItems()
    {
        int spawnPercent = 0;
        int percentday = 40;
        // currentday is fixed at 1, so percentday stays at 40.
        int currentday = 1;

        switch (currentday)
        {
            case 1:
                percentday = 40;
                break;
            case 2:
                percentday = 28;
                break;
            case 3:
                percentday = 15;
                break;
        }
        
        if (Objects.transform.childCount > 0)
        {
            for (int i = 0; i < Objects.transform.childCount; i++)
            {
                // Random.Range(0, 100) gives 0 to 99, so rdm <= 40 matches 41 of 100 values, about
                // a 41% chance per Objects child.
                int rdm = Random.Range(0, 100);
                if (rdm <= percentday)
                {
                    // Loads the box prefab from a Resources path each time and places it at the
                    // child's local origin.
                    GameObject g = GameObject.Instantiate(Resources.Load("Objects/box")) as GameObject;
                    g.transform.parent = Objects.transform.GetChild(i);
                    g.transform.localPosition = Vector3.zero;
                    cleanupObjects.Add(g);
                }
            }
        }
    }

    void SpawnVillagers()
    {
        // Random.Range(0, 101) gives 0 to 100, so rdm <= 99 matches 100 of 101 values, about a 99%
        // chance per Currency child.
        int spawnPercent = 99;

        if (Currency.transform.childCount > 0)
        {
            for (int i = 0; i < Currency.transform.childCount; i++)
            {
                int rdm = Random.Range(0, 101);
                if (rdm <= spawnPercent)
                {
                    GameObject g = GameObject.Instantiate(Resources.Load("Objects/ScaredVillager")) as GameObject;
                    g.transform.parent = Currency.transform.GetChild(i);
                    g.transform.localPosition = Vector3.zero;
                    cleanupObjects.Add(g);
                }
            }
        }
    }

    /// <summary>
    /// With usePoints, enemies go to distinct SpawnPoints children; otherwise Difficulty-many
    /// enemies are dropped at random x positions along the piece.
    /// </summary>
    void spawnEnemies(bool usePoints)
    {
        if (usePoints)
        {
            int maxEnemySpawns = 0;

            List<Transform> tempSpawnPoints = new List<Transform>();

            float exactSpawns = 0;

            // currentDiffculty is fixed at 1, so a quarter of the points are used. For example, 6
            // points give 1.5, which Mathf.RoundToInt rounds half to even, giving 2.
            int currentDiffculty = 1;

            switch (currentDiffculty)
            {
                case 1:
                    exactSpawns = (float)SpawnPoints.transform.childCount * 0.25f;
                    maxEnemySpawns = Mathf.RoundToInt(exactSpawns);
                    break;
                case 2:
                    exactSpawns = (float)SpawnPoints.transform.childCount * 0.5f;
                    maxEnemySpawns = Mathf.RoundToInt(exactSpawns);
                    break;
                case 3:
                    exactSpawns = (float)SpawnPoints.transform.childCount * 0.85f;
                    maxEnemySpawns = Mathf.RoundToInt(exactSpawns);
                    break;
            }

            if (SpawnPoints.transform.childCount > 0)
            {
                for (int i = 0; i < SpawnPoints.transform.childCount; i++)
                {
                    tempSpawnPoints.Add(SpawnPoints.transform.GetChild(i));
                }

                // Caps the enemy count at the number of spawn points.
                if (maxEnemySpawns > tempSpawnPoints.Count)
                {
                    maxEnemySpawns = tempSpawnPoints.Count;
                }

                for (int i = 0; i < maxEnemySpawns; i++)
                {
                    // Each chosen point is removed, so no point gets two enemies.
                    int rdm = Random.Range(0, tempSpawnPoints.Count);
                    Vector3 position = tempSpawnPoints[rdm].position;
                    TrackManager.SpawnEnemy(position, tempSpawnPoints[rdm]);
                    tempSpawnPoints.RemoveAt(rdm);
                }
            }
        }
        else
        {
            // Difficulty one to three gives one to three enemies at height 7, each at a random x
            // between the piece's start and start plus TrackLength.
            int max = (int)Difficulty;
            for (int i = 0; i < max; i++)
            {
                float rdm = Random.Range(this.transform.position.x, this.transform.position.x + TrackLength);
                Vector3 position = new Vector3(rdm, 7, this.transform.position.z);
                TrackManager.SpawnEnemy(position, this.SpawnPoints.transform);
            }
        }
    }
}
