/// <summary>
/// The package as the tool tab shows it: the item package's slots, hotbar first, then the grid.
/// </summary>
public class ToolPackage
{
    public int currentCapacity
    {
        get { return MonoInstance<World>.instance.itemPackage.currentCapacity; }
    }

    public ItemPackageEntry GetItemPackageEntry(int index)
    {
        return MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(index);
    }

    public void SwitchItem(int from, int to)
    {
        MonoInstance<World>.instance.itemPackage.SwitchItem(from, to);
    }
}
