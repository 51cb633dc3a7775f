/*
 * Throws the object with a random impulse from its start point, then every 3.5 seconds moves it
 * back there and throws it again.
 */
using UnityEngine;
using System.Collections;

public class soulSpawn : MonoBehaviour {
    public Vector2 BlastHeight, BlastRange;

    private Vector3 pos;

    // Use this for initialization
    void Start()
    {
        pos = this.transform.position;

        BlastOff();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void BlastOff()
    {
        Rigidbody2D rbd = this.gameObject.GetComponent<Rigidbody2D>();

        float height = Random.Range(BlastHeight.x, BlastHeight.y);
        float range = Random.Range(BlastRange.x, BlastRange.y);

        // The value named height goes into the x part of the force and range into the y part; each
        // is drawn from its own min-max pair with both ends included.
        rbd.AddForce(new Vector2 (height, range), ForceMode2D.Impulse);

        StartCoroutine("reset");
    }

    IEnumerator reset() {
        yield return new WaitForSeconds(3f);
        this.transform.position = pos;
        yield return new WaitForSeconds(0.5f);
        BlastOff();
    }
}
