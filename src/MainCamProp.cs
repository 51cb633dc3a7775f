using UnityEngine;

/// <summary>
/// Lets animation events change the follow camera's offset, target, damping and enabled state.
/// </summary>
public class MainCamProp : MonoBehaviour {

    public SmoothFollow follow;

	// Use this for initialization
	void Start () {
	
	}

    public void SetVectorProp(Vector3 v)
    {
        follow.cameraOffset = v;
    }

    public void SetSmoothTransform(Transform t)
    {
        // With no target given, it falls back to the object named Prisalia. If none is found, the
        // exception is swallowed and the null target is still assigned.
        if (t == null)
        {
            try
            {
                t = GameObject.Find("Prisalia").transform;
            }
            catch (System.Exception)
            {

            }
        }

        follow.chartarget = t;

    }

    public void SetSmoothEnable(bool b)
    {
        follow.enabled = b;
    }

    public void SetSmoothDampY(float f) {
        follow.smoothDampTimeY = f;
    }
	
}
