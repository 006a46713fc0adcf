/// <summary>
/// A row of the mission table: kill a number of one creature kind for experience, coins and a
/// bonus (kind 0 coins, 1 gems, else an item id).
/// </summary>
public class Mission
{
    public int livingID;
    public int kills;
    public string description;
    public int experience;
    public int coins;
    public int bonusType;
    public int bonus;
}
