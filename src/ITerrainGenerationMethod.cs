/// <summary>
/// Contract for generating terrain and then populating a chunk using world data.
/// </summary>
public interface ITerrainGenerationMethod
{
	void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset);

	void Populate(Map worldData, Chunk chunk);
}
