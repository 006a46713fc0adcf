using System.Collections.Generic;

/// <summary>
/// A dungeon behind a portal: what entering costs and needs, its boss and its rewards.
/// </summary>
public class DungeonInfo
{
    public struct ItemUnion
    {
        public int id;
        public int count;
    }

    public int levelLimit;
    public int coinRewards;
    public string description;
    public List<ItemUnion> consumableItems;
    public List<int> uniqueDropoutItemIDs;
    public int monsterID;
    public List<DropoutUnion> dropoutItems;
    public float healthRadio;
    public float damageRadio;
    public float defenseRadio;
}
