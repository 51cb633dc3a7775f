using UnityEngine;

public class EnemyActions : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void DestroyMe () {
		// Requires an EnemyDefinition on the same object; pooled enemies must go back through
		// PoolingSystem rather than being destroyed.
		if (GetComponent<EnemyDefinition> ().usepooling) {
			PoolingSystem.DestroyAPS (gameObject);
		} else {
			Destroy (gameObject);
		}
		
	}
}
