/// <summary>
/// A dungeon's boss: it hunts the player as a monster does.
/// </summary>
public class EntityBoss : EntityMonster
{
    public bool IsDead
    {
        get { return health <= 0; }
    }

    public override bool IsBoss()
    {
        return true;
    }
}
