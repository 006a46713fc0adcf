using System;
using UnityEngine;

/// <summary>
/// The scene object that draws one chunk: its mesh is made from the chunk's generated data.
/// </summary>
public class ChunkGameObject : MonoBehaviour
{
    public Vector3 newPos;
    public bool hasConvertToUnityMesh;

    public void Init() { throw new NotImplementedException(); }

    public void Reset() { throw new NotImplementedException(); }

    public void CreateFromChunk(Chunk chunk) { throw new NotImplementedException(); }
}
