/*
 * Slides the camera's x from StartPos to EndPos over TimeToFinish seconds, then snaps back and
 * repeats. The movement waits while pause is true, and pause starts true.
 */
using UnityEngine;
using System.Collections;

public class ScrollingBG : MonoBehaviour {
    public Transform[] BGs;
    public Transform StartPos;
    public Transform EndPos;
    public float TimeToFinish;
    public Transform cam;
    bool inco;
    Vector3 endoftheline;
    public bool pause = true;
	// Use this for initialization
	void Start () {
        StartCoroutine("movebg");
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void PauseBG(bool b)
    {
        pause = b;
    }
    IEnumerator movebg()
    {
        inco = true;
        Vector3 cpos = cam.position;
        cpos.x = StartPos.position.x;
        cam.position = cpos;

        // The camera holds at StartPos here until unpaused.
        while (pause) { yield return null; }

        float t = 0;
        float timetomove = TimeToFinish;
        while(t<timetomove)
        {
            // if paused wait.
            while (pause) { yield return null; }

            // For example, t=2 with TimeToFinish 8 gives f=0.25, a quarter of the way.
            float f = t / timetomove;
            cpos.x = Mathf.Lerp(StartPos.position.x,EndPos.position.x, f);
            // The y and z values are read once per pass, at the start.
            cam.position = cpos;
            t += Time.deltaTime;
            yield return null;
        }
        StartCoroutine("movebg");
    }
}
