using UnityEngine;

/// <summary>
/// Builds a filled mesh from this object's PolygonCollider2D outline, so the visible shape matches
/// the collider.
/// </summary>
public class generateMesh : MonoBehaviour {
    public Material mat;

	// Use this for initialization
	void Start () {
        generate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void generate() {
        // Only the first path of the collider is used, and its points are local to this object.
        Vector2[] vertices2D = this.GetComponent<PolygonCollider2D>().points;

        // Use the triangulator to get indices for creating triangles
        Triangulator tr = new Triangulator(vertices2D);
        int[] indices = tr.Triangulate();

        // Create the Vector3 vertices
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices.Length; i++) {
            // The mesh is flat at z = 0, with vertex order matching the collider points, which the
            // triangle indices rely on.
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
        }

        // Create the mesh
        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        // Bounds are recalculated after the triangles are set so culling uses the new shape.
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        // Set up game object with mesh;
        if (this.GetComponent<MeshRenderer>() == null) {
            this.gameObject.AddComponent(typeof(MeshRenderer));
        }
        // Reuses an existing MeshFilter or MeshRenderer, so running this again does not add
        // duplicate components.
        MeshFilter filter = this.GetComponent<MeshFilter>() == null ? this.gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter : this.GetComponent<MeshFilter>();
        filter.mesh = msh;
        this.GetComponent<MeshRenderer>().sharedMaterial = mat;
    }
}
