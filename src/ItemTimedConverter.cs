using System;

/// <summary>
/// An oven at a block position: fuel burning and a queue of recipes taking time.
/// </summary>
public class ItemTimedConverter
{
    public ItemTimedConverter(ItemPackage itemPackage) { throw new NotImplementedException(); }

    public Vector3i GetPosition() { throw new NotImplementedException(); }

    public void SetPosition(Vector3i position) { throw new NotImplementedException(); }

    public bool IsFuelBurning() { throw new NotImplementedException(); }

    public bool IsConverterExist() { throw new NotImplementedException(); }

    public void Clear() { throw new NotImplementedException(); }
}
