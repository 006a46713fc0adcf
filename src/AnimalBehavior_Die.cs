using BehaviorTree;
using UnityEngine;

/// <summary>
/// The creature's dying behaviour.
/// </summary>
public class AnimalBehavior_Die : BevNode
{
    private float dieTime;
    private bool isRecycled;

    public AnimalBehavior_Die(BevNode parentNode) : base(parentNode)
    {
    }

    public override bool Evaluate(BevInputData input)
    {
        return input.entity.GetHealth() <= 0;
    }

    /// <summary>
    /// At the moment of death: it stops, plays its death, drops its items and gives the player
    /// its experience.
    /// </summary>
    public override void Enter(BevInputData input)
    {
        EntityLiving entity = input.entity;
        dieTime = MonoInstance<TimeManager>.instance.time;
        isRecycled = false;
        entity.velocity.x = 0f;
        entity.velocity.z = 0f;
        entity.animationController.PlayDieAnim();
        MonoInstance<AudioManager>.instance.PlayAnimalAudio(entity.deathAudio);
        entity.DropItems();
        entity.AddPlayerExperience();
    }

    /// <summary>
    /// After disappearTime the body goes up in smoke and back to the pool.
    /// </summary>
    public override BevRunningStatus Tick(BevInputData input)
    {
        EntityLiving entity = input.entity;
        entity.velocity.x = 0f;
        entity.velocity.z = 0f;
        if (isRecycled)
        {
            return BevRunningStatus.k_BRS_Finish;
        }
        if (MonoInstance<TimeManager>.instance.time - dieTime >= entity.disappearTime)
        {
            entity.SpawnSmoke();
            entity.Recycle(true);
            isRecycled = true;
            return BevRunningStatus.k_BRS_Finish;
        }
        return BevRunningStatus.k_BRS_Executing;
    }
}
