/*
 * Places one object at this spawner's position when the component starts, either taken from the
 * pooling system by name or instantiated from a prefab and parented under the spawner, and returns
 * it to the pool or destroys it when the spawner is disabled.
 */
using UnityEngine;

public class StillObjectSpawner : MonoBehaviour {

    public string SpawnName;
    public GameObject SpawnObject;

    public bool IsPooled = false;

    GameObject _g;
    bool isSpawned = false;

	// Use this for initialization
	void Start () {
        if (isSpawned)
        {
            OnDisable();
        }
        if(IsPooled)
        {
            _g = HyperPoolingSystem.Instance.CreateItem(SpawnName, this.transform.position);
        }
        else
        {
            GameObject g = GameObject.Instantiate(SpawnObject);
            g.transform.position = this.transform.position;
            // Because the copy is parented under the spawner, it moves and deactivates along with
            // the spawner.
            g.transform.parent = this.transform;
            _g = g;
        }
        isSpawned = true;
	}

    // Update is called once per frame
    void Update () {
	}
	
    void OnEnable()
    {

    }

    void OnDisable()
    {
        // Pooled objects go back through RemoveItem. Otherwise the prefab copy is destroyed, and
        // the null check covers a disable before anything was spawned.
        if (IsPooled)
        {
            HyperPoolingSystem.Instance.RemoveItem(_g);
        }
        else if (_g != null)
        {
            GameObject.Destroy(_g);
        }
    }
}
