using System;

/// <summary>
/// The package of tools, weapons and armour.
/// </summary>
public class ToolPackage
{
    public int currentCapacity;

    public ItemPackageEntry GetItemPackageEntry(int index) { throw new NotImplementedException(); }

    public void SwitchItem(int from, int to) { throw new NotImplementedException(); }
}
