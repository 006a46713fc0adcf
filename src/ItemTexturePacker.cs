/// <summary>
/// Packs the item textures into one.
/// </summary>
public class ItemTexturePacker
{
}
