/*
 * Contract for generating and populating terrain for single chunks or batches.
 */
using System.Collections.Generic;

public interface ITerrainGenerator
{
	void GenChunkTerrain(Chunk chunk);

	void GenerateChunkTerrain(List<Chunk> chunks);

	void Populate(List<Chunk> chunks);

	void Populate(Chunk chunk);
}
