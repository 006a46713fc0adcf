/// <summary>
/// Contract for placing a tree at block coordinates; reports success.
/// </summary>
public interface ITreeGenerator
{
	bool Generate(int x, int y, int z);
}
