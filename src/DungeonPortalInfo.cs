using System.Text;

/// <summary>
/// A portal that leads to a dungeon.
/// </summary>
public class DungeonPortalInfo : PortalInfo
{
    public DungeonInfo dungeonInfo;

    public DungeonPortalInfo(StringBuilder name, Vector3i key, DungeonInfo dungeonInfo) : base(name, key)
    {
        this.dungeonInfo = dungeonInfo;
    }
}
