using BehaviorTree;
using UnityEngine;

/// <summary>
/// A monster, or an angered creature, strikes the player within reach, or shoots at it from
/// afar when it has a shot, once each cool time.
/// </summary>
public class AnimalBehavior_Attack : BevNode
{
    // Reach of a bite or blow past the creature's own half width, and of a shot.
    private const float MELEE_REACH = 1.2f;
    private const float SHOOT_DISTANCE = 10f;
    private const float SHOOT_SPEED = 10f;
    // Armour counts against damage up to this much defence, as for creatures.
    private const float MAX_ARMOR_VALUE = 25f;

    public AnimalBehavior_Attack(BevNode parentNode) : base(parentNode)
    {
    }

    public static float GetAttackDistance(EntityLiving entity)
    {
        EntityMonster monster = entity as EntityMonster;
        if (monster != null && monster.projectileType != ProjectileType.None)
        {
            return SHOOT_DISTANCE;
        }
        return entity.Width * 0.5f + MELEE_REACH;
    }

    public override bool Evaluate(BevInputData input)
    {
        EntityLiving entity = input.entity;
        S_EssePlayer player = input.entityPlayer;
        if (player.IsDead || entity.IsFriendly() || (!entity.isDarkMonster && entity.hatred <= 0))
        {
            return false;
        }
        if (MonoInstance<TimeManager>.instance.time - entity.hitTime < entity.cooltime)
        {
            return false;
        }
        Vector3 toPlayer = player.pos - entity.pos;
        if (Mathf.Abs(toPlayer.y) > 2f)
        {
            return false;
        }
        toPlayer.y = 0f;
        return toPlayer.magnitude <= GetAttackDistance(entity) && entity.CheckAttack(player);
    }

    /// <summary>
    /// One blow, or one shot at the player's middle.
    /// </summary>
    public override BevRunningStatus Tick(BevInputData input)
    {
        EntityLiving entity = input.entity;
        S_EssePlayer player = input.entityPlayer;
        entity.hitTime = MonoInstance<TimeManager>.instance.time;
        entity.velocity.x = 0f;
        entity.velocity.z = 0f;
        Vector3 flat = player.pos - entity.pos;
        flat.y = 0f;
        if (flat.sqrMagnitude > 0f)
        {
            entity.transform.rotation = Quaternion.LookRotation(flat);
        }
        entity.animationController.PlayAnimAttack();
        MonoInstance<AudioManager>.instance.PlayAnimalAudio(entity.attackAudio);

        EntityMonster monster = entity as EntityMonster;
        if (monster != null && monster.projectileType != ProjectileType.None)
        {
            Vector3 from = entity.pos + Vector3.up * (entity.Height * 0.5f);
            Vector3 to = player.pos + Vector3.up * (player.Height * 0.5f);
            Quaternion rotation = Quaternion.LookRotation(to - from);
            MonoInstance<ProjectileFactory>.instance.Create(monster.projectileType, from, rotation, rotation, SHOOT_SPEED, entity.damage, Entity.CollideLayer.Player, entity.pos);
        }
        else
        {
            DamagePlayer(player, entity.damage);
        }
        return BevRunningStatus.k_BRS_Finish;
    }

    /// <summary>
    /// A creature's hit on the player: the armour worn takes its part of the damage, as a
    /// creature's defence does, and wears.
    /// </summary>
    public static void DamagePlayer(S_EssePlayer player, float amount)
    {
        cytarenClass_ArmorMgr armorMgr = player.GetComponent<cytarenClass_ArmorMgr>();
        if (armorMgr != null)
        {
            amount = Mathf.Max((MAX_ARMOR_VALUE - armorMgr.GetTotalArmorDefense()) / MAX_ARMOR_VALUE * amount, 0);
            armorMgr.ReduceDurability();
        }
        player.OnDamage(DamageType.Entity, amount);
    }
}
