using UnityEngine;
using System.Collections;

/// <summary>
/// Removes this object TimeToKill seconds after it is enabled, each time a pool hands it out.
/// </summary>
public class killParticles : MonoBehaviour {

    public float TimeToKill;

    public bool UsePooling;

	// Use this for initialization
	void OnEnable () {
        StartCoroutine("kill");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator kill() {
        yield return new WaitForSeconds(TimeToKill);
        // The flag picks between Destroy and giving the object back to the pool.
        if (UsePooling)
        {
            HyperPoolingSystem.Instance.RemoveItem(this.gameObject);
        }
        else {
            Destroy(this.gameObject);
        }
        
    }
}
