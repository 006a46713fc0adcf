/// <summary>
/// Contract for building a base camp chunk from block coordinates and metadata.
/// </summary>
public interface IBaseCampGenerator
{
	Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData);
}
