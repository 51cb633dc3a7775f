using UnityEngine;

public class enemyKiller : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only objects with an EnemyDefinition are told to destroy themselves; if they have no
    /// destroyme receiver, nothing happens.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<EnemyDefinition>() != null)
        {
            other.gameObject.SendMessage("destroyme", SendMessageOptions.DontRequireReceiver);
        }
    }
}
