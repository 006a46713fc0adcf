/*
 * Contract for building meshes for one chunk or a batch of chunks.
 */
using System.Collections.Generic;

public interface IMeshGenerator
{
	void GenerateMeshes(List<Chunk> chunks);

	void GenMesh(Chunk chunk);
}
