using System.Collections.Generic;

/// <summary>
/// One cell of the island world: the objects on it and whether it is discovered or taken by a monument.
/// </summary>
public class CWorldCell
{
    public List<CWorldGameObject> objects = new List<CWorldGameObject>();
    public bool discovered;
    public bool monumentOccupied;
}
