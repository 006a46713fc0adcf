/// <summary>
/// Per-kind block flags set by Block.InitBlockPropertys.
/// </summary>
public class BlockProperty
{
    public bool isCollideWithEntity;
}
