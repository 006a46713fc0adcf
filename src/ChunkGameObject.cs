using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene object that draws one chunk: its mesh is made from the chunk's generated data.
/// MeshGenerator fills the data (vertices, uvs, colours, triangles per submesh), on the background
/// thread too; CreateFromChunk, on the main thread, puts it into the MeshFilter's mesh (submesh 0
/// solid, 1 transparent, 2 liquid, one material each on the MeshRenderer) and the solid part into
/// the MeshCollider's mesh.
/// </summary>
public class ChunkGameObject : MonoBehaviour
{
    public const int SUBMESH_SOLID = 0;
    public const int SUBMESH_TRANSPARENT = 1;
    public const int SUBMESH_LIQUID = 2;
    public const int SUBMESH_COUNT = 3;

    public Vector3 newPos;
    public bool hasConvertToUnityMesh;

    [NonSerialized]
    public List<Vector3> vertices = new List<Vector3>();
    [NonSerialized]
    public List<Vector2> uvs = new List<Vector2>();
    [NonSerialized]
    public List<Color> colors = new List<Color>();
    [NonSerialized]
    public List<int>[] triangles = new List<int>[] { new List<int>(), new List<int>(), new List<int>() };

    private Mesh mesh;
    private Mesh colliderMesh;
    private MeshFilter meshFilter;
    private MeshCollider meshCollider;

    /// <summary>
    /// Gives this chunk object its own meshes, once, after it is instantiated.
    /// </summary>
    public void Init()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshCollider = GetComponent<MeshCollider>();
        mesh = new Mesh();
        colliderMesh = new Mesh();
        meshFilter.mesh = mesh;
        hasConvertToUnityMesh = false;
    }

    /// <summary>
    /// Drops the generated data so the chunk is meshed anew. Touches no engine object, since the
    /// background thread calls it.
    /// </summary>
    public void Reset()
    {
        vertices.Clear();
        uvs.Clear();
        colors.Clear();
        for (int i = 0; i < triangles.Length; i++)
        {
            triangles[i].Clear();
        }
        hasConvertToUnityMesh = false;
    }

    /// <summary>
    /// Turns the data generated for the chunk into the Unity meshes and shows the chunk.
    /// </summary>
    public void CreateFromChunk(Chunk chunk)
    {
        mesh.Clear();
        mesh.SetVertices(vertices);
        mesh.SetUVs(0, uvs);
        mesh.colors = colors.ToArray();
        mesh.subMeshCount = SUBMESH_COUNT;
        for (int i = 0; i < SUBMESH_COUNT; i++)
        {
            mesh.SetTriangles(triangles[i], i);
        }
        mesh.RecalculateNormals();

        colliderMesh.Clear();
        colliderMesh.SetVertices(vertices);
        colliderMesh.SetTriangles(triangles[SUBMESH_SOLID], 0);
        // Set to null first so the collider takes the changed mesh.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = colliderMesh;

        hasConvertToUnityMesh = true;
        gameObject.SetActive(true);
    }
}
