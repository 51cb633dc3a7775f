// Stands in for the Brimetro2D path add-on's path component: the path's vertices, as the scene sets them.
using System.Collections.Generic;
using UnityEngine;

public class Brimetro2D_Path : MonoBehaviour {

	/// <summary>
	/// The path's points, local to the object, from left to right.
	/// </summary>
	public List<Vector2> pathVerts = new List<Vector2>();
}
