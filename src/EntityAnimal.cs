/// <summary>
/// A creature of the day: it eats and wanders; angered (one with hatred), it fights back.
/// </summary>
public class EntityAnimal : EntityLiving
{
    protected override void AddExtraBevTreeNode()
    {
        bevRoot.AddChildNode(new AnimalBehavior_Attack(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_Chase(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_Eat(bevRoot));
        bevRoot.AddChildNode(new AnimalBehavior_Wander(bevRoot));
    }
}
