/*
 * Runs as a behaviour-tree node that never finishes: each Tick picks or keeps a direction and
 * speed held in fields, then hands them to Walk. A hit sends the creature straight away from the
 * player at run speed for three seconds. Otherwise, each time the chosen moment passes, it picks
 * two to five seconds of either standing or walking a random flat way.
 */
using BehaviorTree;
using UnityEngine;

/// <summary>
/// The creature's idle behaviour: it stands or walks a random way for a few seconds at a time;
/// hurt without anger, it runs away from the player.
/// </summary>
public class AnimalBehavior_Wander : BevNode
{
    public const float WALK_SPEED = 1.5f;
    public const float RUN_SPEED = 4f;
    private const float JUMP_SPEED = 7.5f;
    private const float MIN_WANDER_TIME = 2f;
    private const float MAX_WANDER_TIME = 5f;
    private const float PANIC_TIME = 3f;

    private float nextChangeTime;
    private Vector3 direction;
    private float speed;

    public AnimalBehavior_Wander(BevNode parentNode) : base(parentNode)
    {
    }

    public override void Enter(BevInputData input)
    {
        // Zero makes the first Tick choose a new move at once, since any non-negative time passes
        // it.
        nextChangeTime = 0f;
    }

    public override BevRunningStatus Tick(BevInputData input)
    {
        EntityLiving entity = input.entity;
        float time = MonoInstance<TimeManager>.instance.time;
        if (input.isHited)
        {
            // Clearing the flag makes each hit start the flight once, and a new hit restarts the
            // three seconds.
            input.isHited = false;
            direction = entity.pos - input.entityPlayer.pos;
            direction.y = 0f;
            direction.Normalize();
            speed = RUN_SPEED;
            nextChangeTime = time + PANIC_TIME;
            entity.animationController.PlayAnimRun();
        }
        else if (time >= nextChangeTime)
        {
            nextChangeTime = time + Random.Range(MIN_WANDER_TIME, MAX_WANDER_TIME);
            // The integer Range excludes 2, so 0 and 1 each come up half the time.
            if (Random.Range(0, 2) == 0)
            {
                speed = 0f;
                entity.animationController.PlayAnimIdle();
            }
            else
            {
                float angle = Random.Range(0f, Mathf.PI * 2f);
                direction = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                speed = WALK_SPEED;
                entity.animationController.PlayAnimWalk();
            }
        }
        Walk(entity, direction, speed);
        return BevRunningStatus.k_BRS_Executing;
    }

    /// <summary>
    /// Sets the creature going along direction (flat, unit) at speed, turned that way, with a jump
    /// onto a one-block step in front when it stands on the ground.
    /// </summary>
    public static void Walk(EntityLiving entity, Vector3 direction, float speed)
    {
        entity.velocity.x = direction.x * speed;
        entity.velocity.z = direction.z * speed;
        // At zero speed it returns before turning, so a standing creature keeps its facing.
        if (speed <= 0f)
        {
            return;
        }
        Quaternion target = Quaternion.LookRotation(direction);
        // For example, rotateSpeed 10 over a 0.02 s frame turns 0.2 of the way toward the target.
        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, target, Mathf.Min(1f, Time.deltaTime * entity.rotateSpeed));
        if (entity.velocity.y == 0f)
        {
            // Probes half the body width plus 0.3 ahead, so width 1 gives a point 0.8 units out.
            Vector3 ahead = entity.pos + direction * (entity.Width * 0.5f + 0.3f);
            if (IsSolidAt(ahead, 0) && !IsSolidAt(ahead, 1) && !IsSolidAt(ahead, 2))
            {
                entity.velocity.y = JUMP_SPEED;
            }
        }
    }

    private static bool IsSolidAt(Vector3 point, int dy)
    {
        World world = MonoInstance<World>.instance;
        Map map = world.cytarenVib_Map;
        int x = MathHelper.FastFloor(point.x) + world.centerAxis.x;
        // The 0.01 lifts a foot height such as 2.995 to 3, so float error does not probe the block
        // underfoot.
        int y = MathHelper.FastFloor(point.y + 0.01f) + dy + world.centerAxis.y;
        int z = MathHelper.FastFloor(point.z) + world.centerAxis.z;
        if (!map.IsBlockExist(x, y, z))
        {
            return false;
        }
        Block block = map.GetBlock(x, y, z);
        return block.IsSolid() || block.blockProperty.isCollideWithEntity;
    }
}
