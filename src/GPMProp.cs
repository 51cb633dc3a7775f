using UnityEngine;

/// <summary>
/// Empty marker component with no behavior.
/// </summary>
public class GPMProp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
