/*
 * Builds a flat render mesh from the first path of the object's PolygonCollider2D so the visible
 * shape matches the collider. Start reads the path and turns each point into a vertex at z 0. Each
 * vertex gets a forward normal and a UV equal to its x and y. The same points go to Triangulator
 * for the index list. Runs in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(PolygonCollider2D))]
public class MeshObject : MonoBehaviour {

    private PolygonCollider2D polygonCollider;
    private MeshFilter meshFilter;

	// Use this for initialization
	void Start ()
    {
        polygonCollider = GetComponent<PolygonCollider2D>();
        meshFilter = GetComponent<MeshFilter>();
        CreateMesh();        
	}
	
	void Update ()
    {

    }

    void CreateMesh()
    {
        Vector3[] meshVertices = null;
        Vector3[] meshNormals = null;
        Vector2[] meshUVs = null;
        int[] meshTriangles = null;

        // Vertices, UVs and triangles all come from path 0 in the same order, so the
        // triangulator's indices line up with the vertex array.
        RetrieveMeshVertices(out meshVertices);
        PopulateMeshNormalsAndUVs(out meshNormals, out meshUVs, meshVertices);
        GenerateTriangles(out meshTriangles);

        Mesh mesh = new Mesh();
        mesh.vertices = meshVertices;
        mesh.triangles = meshTriangles;
        mesh.uv = meshUVs;
        mesh.normals = meshNormals;

        meshFilter.mesh = mesh;
    }

    void RetrieveMeshVertices(out Vector3[] meshVertices)
    {
        Vector2[] points = polygonCollider.GetPath(0);

        meshVertices = new Vector3[points.Length];

        for (int i = 0; i < points.Length; i++)
        {
            meshVertices[i] = new Vector3(points[i].x, points[i].y, 0);
        }
    }

    void PopulateMeshNormalsAndUVs(out Vector3[] meshNormals, out Vector2[] meshUVs, Vector3[] meshVertecies)
    {
        int numberOfVertices = meshVertecies.Length;
        meshNormals = new Vector3[numberOfVertices];
        meshUVs = new Vector2[numberOfVertices];


        for (int i = 0; i < numberOfVertices; i++)
        {
            meshNormals[i] = Vector3.forward;
            // UVs are the local coordinates themselves, so one texture tile spans one unit: a
            // point at (3, 1.5) samples UV (3, 1.5).
            meshUVs[i] = new Vector2(meshVertecies[i].x, meshVertecies[i].y);
        }
    }

    /// <summary>
    /// Reads path 0 again because Triangulator takes the 2D points, not the Vector3 vertices.
    /// </summary>
    void GenerateTriangles(out int[] meshTriangles)
    {
        Vector2[] points2D = polygonCollider.GetPath(0);

        Triangulator tr = new Triangulator(points2D);
        meshTriangles = tr.Triangulate();
    }
}
