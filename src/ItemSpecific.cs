/// <summary>
/// One stat bar of an item's description.
/// </summary>
public class ItemSpecific
{
    public int specificID;
    public float fillAmount;
}
