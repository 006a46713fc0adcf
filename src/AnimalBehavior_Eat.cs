using BehaviorTree;
using UnityEngine;

/// <summary>
/// An animal on grass now and then stops to eat.
/// </summary>
public class AnimalBehavior_Eat : BevNode
{
    // Chance each second, while it stands on grass, that it starts eating, and how long it eats.
    private const float EAT_CHANCE_PER_SECOND = 0.1f;
    private const float EAT_TIME = 2f;

    private float eatEndTime = -1f;

    public AnimalBehavior_Eat(BevNode parentNode) : base(parentNode)
    {
    }

    public override bool Evaluate(BevInputData input)
    {
        EntityLiving entity = input.entity;
        float time = MonoInstance<TimeManager>.instance.time;
        if (time < eatEndTime)
        {
            return !input.isHited;
        }
        if (entity.isDarkMonster || input.isHited || entity.velocity.y != 0f || Random.value >= EAT_CHANCE_PER_SECOND * input.deltaTime)
        {
            return false;
        }
        World world = MonoInstance<World>.instance;
        int x = MathHelper.FastFloor(entity.pos.x) + world.centerAxis.x;
        int y = MathHelper.FastFloor(entity.pos.y + 0.01f) - 1 + world.centerAxis.y;
        int z = MathHelper.FastFloor(entity.pos.z) + world.centerAxis.z;
        if (!world.cytarenVib_Map.IsBlockExist(x, y, z) || world.cytarenVib_Map.GetBlockType(x, y, z) != BlockType.GrassLand)
        {
            return false;
        }
        eatEndTime = time + EAT_TIME;
        return true;
    }

    public override void Enter(BevInputData input)
    {
        input.entity.animationController.PlayAnimEat();
    }

    /// <summary>
    /// A hurt animal stops eating at once.
    /// </summary>
    public override void Leave(BevInputData input)
    {
        eatEndTime = -1f;
    }

    public override BevRunningStatus Tick(BevInputData input)
    {
        input.entity.velocity.x = 0f;
        input.entity.velocity.z = 0f;
        return BevRunningStatus.k_BRS_Executing;
    }
}
