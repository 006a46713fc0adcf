/// <summary>
/// Item icons by item id, and for each item the base block its purchase dialog asks for (1 stone,
/// 2 dirt, 3 wood; see UIPurchaseComfirmation's craft Show).
/// </summary>
public class UIItemIconFactory : MonoInstance<UIItemIconFactory>
{
    public string[] spriteNames;

    public int[] priceTypes;

    public int forPriceByid(int itemID)
    {
        return priceTypes[itemID];
    }
}
