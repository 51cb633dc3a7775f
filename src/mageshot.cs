/*
 * Fires a pooled MageBallDown from the mageball point, hides the held ball's sprite, switches the
 * enemy to a faster run speed, and destroys the enemy four seconds later; groundshot and AirShot
 * follow the same steps.
 */
using UnityEngine;
using System.Collections;

public class mageshot : MonoBehaviour {
    public Transform mageball;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void groundshot() {
        GameObject newball = HyperPoolingSystem.Instance.CreateItem("MageBallDown", mageball.position);
        mageball.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        changespeed();
    }

    public void AirShot()
    {
        GameObject newball = HyperPoolingSystem.Instance.CreateItem("MageBallDown", mageball.position);
        mageball.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        changespeed();
    }

    void changespeed() {
        this.gameObject.GetComponent<EnemyController>().runSpeed = 18;
        // Each shot starts its own kill coroutine; if both shots run, the first Destroy removes
        // the object.
        StartCoroutine("kill");
    }

    IEnumerator kill() {
        yield return new WaitForSeconds(4f);
        Destroy(this.gameObject);
    }
}
