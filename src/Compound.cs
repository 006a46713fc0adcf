/// <summary>
/// A recipe: the materials and counts it takes, what it makes, and the blueprint it needs (-1 none).
/// </summary>
public class Compound
{
    public int itemTo;
    public int itemToCount;
    public int[] itemFromList;
    public int[] itemNeedCountList;
    public int drawingID;
}
