/*
 * Lays out the running track from track-piece prefabs. When GamePlayManager raises SpawnTracks, a
 * level-one starter piece at the current difficulty is placed at the origin. The spawnpieces
 * coroutine then adds one piece after the current one, chosen from pieces whose level the current
 * piece's end accepts. Each later CreateSegment call adds another piece and trims the list to
 * five, and DestroyTracks removes everything. SpawnEnemy, raised by track pieces, creates a random
 * enemy at or below the current difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackManager : MonoBehaviour {

    /// <summary>
    /// Only the first collection is read, for both track pieces and enemies.
    /// </summary>
    public List<SetCollection> Collections;
    int CurrentLevel = 1;
    public GameObject PLAYER;
    public CharacterController2D player;
    public Transform Cam;
    public float XOffset;

    float[] levelHeight = new float[] { 4.25f, 6 };

    TrackDefinitions.TrackDifficulty CurrentDifficulty = TrackDefinitions.TrackDifficulty.one;

    public List<GameObject> spawnedterrains = new List<GameObject>();

    /// <summary>
    /// Static events let any script request a segment or an enemy through CreateSegment and
    /// SpawnEnemy without a reference; every enabled TrackManager responds.
    /// </summary>
    public static event System.Action createsegment;
    public static event System.Action<Vector3, Transform> SpawnE;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void LateUpdate() {
        // The player controller is fetched lazily once PLAYER has been assigned.
        if (PLAYER != null & player == null)
        {
            player = PLAYER.GetComponent<CharacterController2D>();
        }
        else
        {
        }
	}

    void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so a disabled manager stops
        // responding.
        TrackManager.createsegment += SpawnSegment;
        GamePlayManager.DestroyTracks += destroyTracks;
        GamePlayManager.SpawnTracks += spawntracks;
        SpawnE += spawnEnemy;
    }

    void OnDisable()
    {
        TrackManager.createsegment -= SpawnSegment;
        GamePlayManager.DestroyTracks -= destroyTracks;
        GamePlayManager.SpawnTracks -= spawntracks;
        SpawnE -= spawnEnemy;
    }

    public static void CreateSegment()
    {
        if (TrackManager.createsegment != null)
        {
            TrackManager.createsegment();
        }
    }

    IEnumerator spawnStarter()
    {
        // Starter pieces must be level one at the current difficulty; an empty list makes the
        // indexing below throw.
        List<SetDefinition> starterPieces = Collections[0].Pieces.FindAll(x => x.Level == TrackDefinitions.TrackLevel.one && x.Difficulty == CurrentDifficulty);
        int starterindex = 0;
        if (starterPieces.Count > 1)
        {
            starterindex = Random.Range(0, starterPieces.Count);
        }
        GameObject StarterTrack = GameObject.Instantiate(starterPieces[starterindex].SetObject);
        StarterTrack.transform.position = Vector3.zero;

        // Waiting a frame lets the new piece's Start fill its CompatibleTracks before spawnpieces
        // reads them.
        yield return null;

        spawnedterrains.Add(StarterTrack);

        current = StarterTrack.GetComponent<TrackPiece>();

        StartCoroutine("spawnpieces");
    }

    void SpawnSegment()
    {
        StartCoroutine("spawnpieces");
    }

    IEnumerator spawnpieces()
    {
        float newspawn = 0;
        int useallpercent = 50;

        for (int i = 0; i < 1; i++)
        {
            // Waits until the current piece's OnEnable has spawned its items and set IsReady.
            while (!current.IsReady)
            {
                yield return null;
            }
            // Picks one compatible level for the current piece's end, then a random piece of that
            // level. For example, CompatibleTracks of {all, one} gives a 50% chance of drawing
            // from level-all pieces. Difficulty is not filtered here.
            int rdmTrack = Random.Range(0, current.CompatibleTracks.Count);
            List<SetDefinition> nextPieces = Collections[0].Pieces.FindAll(x => x.Level == current.CompatibleTracks[rdmTrack]);
            int rdm = Random.Range(0, nextPieces.Count);
            GameObject newPiece = GameObject.Instantiate(nextPieces[rdm].SetObject);

            // Pieces are joined end to end at y = 0: a piece at x 20 with TrackLength 15 puts the
            // next one at x 35.
            newspawn = current.gameObject.transform.position.x + current.TrackLength;
            newPiece.transform.position = new Vector3(newspawn, 0, 0);

            spawnedterrains.Add(newPiece);

            current = newPiece.GetComponent<TrackPiece>();
        }

        // Keeps at most five pieces by destroying the oldest; each run adds one piece and removes
        // at most one.
        if (spawnedterrains.Count > 5)
        {
            GameObject g = spawnedterrains[0];
            spawnedterrains.RemoveAt(0);
            GameObject.Destroy(g);
        }
        yield return null;
    }

    void destroyTracks()
    {
        // Stops pending chain coroutines before destroying the pieces they would extend.
        StopCoroutine("spawnpieces");
        for (int i = spawnedterrains.Count - 1; i >= 0; i--)
        {
            GameObject g = spawnedterrains[i];
            spawnedterrains.RemoveAt(i);
            GameObject.Destroy(g);
        }

        // Also destroys any object tagged Pieces that was not in the list.
        GameObject[] leftoverPieces = GameObject.FindGameObjectsWithTag("Pieces");
        foreach (GameObject piece in leftoverPieces)
        {
            GameObject.Destroy(piece);
            spawnedterrains = new List<GameObject>();
        }
    }

    void spawntracks()
    {
        // The starter coroutine replaces current with the starter piece before spawnpieces first
        // runs.
        current = new TrackPiece();
        StartCoroutine("spawnStarter");
    }

    TrackPiece current;

    /// <summary>
    /// Forwards to every subscribed manager and does nothing when none is enabled.
    /// </summary>
    public static void SpawnEnemy(Vector3 pos, Transform parent)
    {
        if (TrackManager.SpawnE != null)
        {
            TrackManager.SpawnE(pos, parent);
        }
    }

    void spawnEnemy(Vector3 pos, Transform parent)
    {
        // Any enemy at or below the current difficulty can be picked, compared by the enum values
        // 1 to 3. An empty list makes the index throw.
        List<EnemyObject> tempenemies = Collections[0].EnemyList.FindAll(x => x.Difficulty <= CurrentDifficulty);
        int rdm = Random.Range(0, tempenemies.Count);
        GameObject g = GameObject.Instantiate(tempenemies[rdm].Enemy);
        g.transform.position = pos;
        g.transform.parent = parent;
    }
}
