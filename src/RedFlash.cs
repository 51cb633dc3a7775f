/*
 * Tints this object's sprite red for a set time, then white, repeating a given number of times in
 * a coroutine. SmallFlash and LargeFlash are presets for Flash. Start must run before any flash,
 * because it caches the renderer.
 */
using UnityEngine;
using System.Collections;

public class RedFlash : MonoBehaviour
{
    SpriteRenderer sp;

    // Use this for initialization
    void Start()
    {
        sp = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SmallFlash()
    {
        // One red pulse of 0.15s, then a 0.25s white gap.
        Flash(1, 0.25f, 0.15f);
    }

    public void LargeFlash()
    {
        Flash(3, 0.05f, 0.1f);
    }

    public void Flash(int flashcount, float TimeBetween, float duration)
    {

        StartCoroutine(runflash(flashcount, TimeBetween, duration));

    }

    IEnumerator runflash(int flashcount, float TimeBetween, float duration)
    {


        for(int i = 0; i < flashcount; i++)
        {
			sp.color = Color.red;
			yield return new WaitForSeconds(duration);
			// Always resets to white, not to the sprite's earlier color.
			sp.color = Color.white;
            yield return new WaitForSeconds(TimeBetween);
		}
    }
}
