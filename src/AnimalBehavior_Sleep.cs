using BehaviorTree;

/// <summary>
/// The creature's sleep behaviour.
/// </summary>
public class AnimalBehavior_Sleep : BevNode
{
    public AnimalBehavior_Sleep(BevNode parentNode) : base(parentNode)
    {
    }

    /// <summary>
    /// Asleep under the sleep buff; an animal also sleeps at night while nothing has angered or
    /// hurt it.
    /// </summary>
    public override bool Evaluate(BevInputData input)
    {
        EntityLiving entity = input.entity;
        if (entity.buffController.GetBuff() == BuffType.Sleep)
        {
            return true;
        }
        return !entity.isDarkMonster && !entity.isTamed && !input.isHited && entity.hatred == 0
            && MonoInstance<DayNightCycleController>.instance.IsAtNight();
    }

    public override void Enter(BevInputData input)
    {
        input.entity.animationController.PlayAnimIdle();
    }

    public override BevRunningStatus Tick(BevInputData input)
    {
        input.entity.velocity.x = 0f;
        input.entity.velocity.z = 0f;
        return BevRunningStatus.k_BRS_Executing;
    }
}
