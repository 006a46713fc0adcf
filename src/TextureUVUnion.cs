/// <summary>
/// An item's place in the item texture.
/// </summary>
public class TextureUVUnion
{
    public int id;
}
