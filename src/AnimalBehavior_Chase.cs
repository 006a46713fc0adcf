using BehaviorTree;
using UnityEngine;

/// <summary>
/// A monster, or an angered creature, runs at the player it sees near.
/// </summary>
public class AnimalBehavior_Chase : BevNode
{
    public const float CHASE_DISTANCE = 16f;

    public AnimalBehavior_Chase(BevNode parentNode) : base(parentNode)
    {
    }

    public override bool Evaluate(BevInputData input)
    {
        EntityLiving entity = input.entity;
        S_EssePlayer player = input.entityPlayer;
        if (player.IsDead || entity.IsFriendly() || (!entity.isDarkMonster && entity.hatred <= 0))
        {
            return false;
        }
        return Vector3.Distance(entity.pos, player.pos) < CHASE_DISTANCE;
    }

    public override void Enter(BevInputData input)
    {
        input.entity.animationController.PlayAnimRun();
    }

    /// <summary>
    /// Runs straight at the player, and stops once within reach of an attack.
    /// </summary>
    public override BevRunningStatus Tick(BevInputData input)
    {
        EntityLiving entity = input.entity;
        input.isHited = false;
        Vector3 direction = input.entityPlayer.pos - entity.pos;
        direction.y = 0f;
        float distance = direction.magnitude;
        direction.Normalize();
        float speed = distance > AnimalBehavior_Attack.GetAttackDistance(entity) * 0.8f ? AnimalBehavior_Wander.RUN_SPEED : 0f;
        AnimalBehavior_Wander.Walk(entity, direction, speed);
        if (speed == 0f)
        {
            entity.transform.rotation = Quaternion.LookRotation(direction);
        }
        return BevRunningStatus.k_BRS_Executing;
    }
}
