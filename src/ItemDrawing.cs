/// <summary>
/// A crafting blueprint: its recipes can be made once it is unlocked.
/// </summary>
public class ItemDrawing
{
    public bool isUnlocked;
}
