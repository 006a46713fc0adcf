/// <summary>
/// Builds the meshes of held items.
/// </summary>
public class ItemMeshGenerator
{
}
