/// <summary>
/// A dungeon's boss.
/// </summary>
public class EntityBoss : EntityLiving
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
