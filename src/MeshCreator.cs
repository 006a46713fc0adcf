/*
 * Builds a crossed fire mesh from two vertical quads that lie along the two diagonals of the XZ
 * plane. Each quad is written with both windings, so it renders from either side. OnEnable creates
 * the Mesh once and gives it to the MeshFilter, then Refresh rebuilds it from the current type.
 * The shared vertex, uv and triangle lists are cleared on every rebuild so that the indices stay
 * in step.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshCreator : MonoBehaviour
{
    public enum MeshType
    {
        Fire = 0,
        MediumFire = 1,
        BigFire = 2
    }

    private const int QUAD_VERTICE_COUNT = 4;
    
    public MeshType type;

    private Mesh mesh;
    private List<int> triangles = new List<int>();
    private List<Vector2> uv = new List<Vector2>();
    private List<Vector3> vertices = new List<Vector3>();


    /// <summary>
    /// Appends four vertices and their corner UVs, then twelve indices: two triangles in one
    /// winding and the same two reversed. beginIndex shifts the indices past earlier quads, so the
    /// second quad uses 4 to 7. An array of any other length is ignored.
    /// </summary>
    void CreateDoubleFace(Vector3[] quadVertices)
    {
        // do nothing if count is not corresponding.
        if (quadVertices.Length != 4)
        {
            return;
        }
        
        var beginIndex = vertices.Count;
        vertices.AddRange(quadVertices);
        uv.Add(new Vector2(0, 0));
        uv.Add(new Vector2(0, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(1, 1));
        var newTriangles = new int[12] {beginIndex + 0, beginIndex + 1, beginIndex + 2,
                                        beginIndex + 1, beginIndex + 3, beginIndex + 2,
                                        beginIndex + 0, beginIndex + 2, beginIndex + 1,
                                        beginIndex + 1, beginIndex + 2, beginIndex + 3};
        triangles.AddRange(newTriangles);
    }

    void CreateFireMesh()
    {
        mesh.Clear();
        vertices.Clear();
        uv.Clear();
        triangles.Clear();

        // Fire gives height and radius 1, MediumFire gives 2, and BigFire gives height 3 with
        // radius 9; each quad spans y from 0 to 2 × height.
        var height = (int)type + 1;
        var radius = height;
        if (type == MeshType.BigFire)
        {
            radius = height * height;
        }
        var quad0Vertices = new Vector3[QUAD_VERTICE_COUNT]
        {
            new Vector3(-1 * radius, 0 * height,  1 * radius),
            new Vector3(-1 * radius, 2 * height,  1 * radius),
            new Vector3( 1 * radius, 0 * height, -1 * radius),
            new Vector3( 1 * radius, 2 * height, -1 * radius)
        };
        CreateDoubleFace(quad0Vertices);
        var quad1Vertices = new Vector3[QUAD_VERTICE_COUNT]
        {
            new Vector3(-1 * radius, 0 * height, -1 * radius),
            new Vector3(-1 * radius, 2 * height, -1 * radius),
            new Vector3(1 * radius, 0 * height, 1 * radius),
            new Vector3(1 * radius, 2 * height, 1 * radius)
        };
        CreateDoubleFace(quad1Vertices); 

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex array.
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        
    }
    
    public Mesh GetMesh()
    {
        return mesh;
    }

    void OnEnable()
    {
        // The mesh is created only once; later enables just rebuild its contents.
        if (mesh == null)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;
        }
        Refresh();
    }

    public void Refresh()
    {
        CreateFireMesh();
    }
}
