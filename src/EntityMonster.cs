/// <summary>
/// A creature that hunts the player: it attacks, chases and otherwise wanders; one with a shot
/// fires it from afar.
/// </summary>
public class EntityMonster : EntityLiving
{
    public ProjectileType projectileType = ProjectileType.None;

    protected override void AddExtraBevTreeNode()
    {
        bevRoot.AddChildNode(new AnimalBehavior_Attack(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_Chase(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_Wander(bevRoot));
    }
}
