/*
 * Draws a sphere of SphereSize in GizmoColor at the object's position in the Scene view.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour {

	public Color GizmoColor;
	public float SphereSize;

	// Use this for initialization
	void Start () {
	
	}

	void OnDrawGizmos()
	{
		Gizmos.color = GizmoColor;
	Gizmos.DrawSphere(transform.position,SphereSize);

	}

}
