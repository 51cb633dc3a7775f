/*
 * Exposes setters that write run speed and gravity directly into the referenced DemoScene
 * controller.
 */
using UnityEngine;

public class PrisaliaProp : MonoBehaviour {

    public DemoScene controller;

	// Use this for initialization
	void Start () {
	
	}

    public void SetSpeed(float f)
    {
        controller.runSpeed = f;
    }

    public void SetGravity(float f)
    {
        controller.gravity = f;
    }
}
