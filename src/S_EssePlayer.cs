using System;
using UnityEngine;

/// <summary>
/// The player in the block world: moving, flying, riding, health, and the managers of its food,
/// skills and hand.
/// </summary>
public class S_EssePlayer : Entity
{
    public bool isGravity;
    public bool isRiding;
    public bool isGrounded;
    public bool isDoubleJumped;
    public bool isInLadder;
    public bool forbidPortal;
    public PlayerFlyState flyState;
    public float moveSpeed;
    public EntityLiving ridingEntity;
    public SkillManager skillMgr_SM;
    public HandHolder handHolder_hh;
    public cytarenClass_HungerHolder hungerMgr;
    public NewUIPlayerStatus manStatus;
    public Transform camTransform;

    // Gravity and jump in blocks per second: a jump rises about 1.4 blocks. The water lift in
    // InputHandler (16, plus 7 while jump is held) is set against this gravity, so the player
    // sinks slowly and swims up while jump is held.
    private const float GRAVITY = 20f;
    private const float JUMP_SPEED = 7.5f;
    private const float MAX_FALL_SPEED = 40f;
    // Same cap as InputHandler's, so a long frame moves no further than one of 1/15 s.
    private const float MAX_DELTA_TIME = 0.06666667f;
    private const float MAX_HEALTH = 20f;
    // Seconds after a damage during which the player counts as hurt.
    private const float HURT_DURATION = 5f;
    // Movement in water is slowed to this part of the walking speed.
    private const float WATER_SPEED_RATIO = 0.5f;
    // Food exhaustion of each action, by PlayerAction.
    private static readonly float[] actionExhaustion = new float[] { 0f, 0.1f, 0.2f, 0.025f, 0.3f, 0.3f, 0.3f, 0f };

    private float health = MAX_HEALTH;
    private float lastHurtTime = -100f;
    // Hypnosis puts the creatures within this distance to sleep.
    private const float HYPNOSIS_DISTANCE = 8f;
    // While the defence gain is in force (until defenceEndTime), the part of a creature's damage it
    // takes.
    private float defenceAddition;
    private float defenceEndTime = -100f;

    public bool IsDead
    {
        get { return health <= 0f; }
    }

    public bool IsInHurtState
    {
        get { return Time.time - lastHurtTime < HURT_DURATION; }
    }

    public bool IsFullHealth
    {
        get { return health >= MAX_HEALTH; }
    }

    public float GetHealth()
    {
        return health;
    }

    /// <summary>
    /// The saved health, shown on the status bar.
    /// </summary>
    public void SetHealth(float newHealth)
    {
        health = newHealth;
        manStatus.SetHealthLevel(Mathf.CeilToInt(health));
    }

    public float GetJumpSpeed()
    {
        return JUMP_SPEED;
    }

    /// <summary>
    /// Each action tires the player: its exhaustion, scaled by ratio, goes to the food level.
    /// </summary>
    public void OnActionComplete(PlayerAction action, float ratio)
    {
        hungerMgr.AddFoodExhuastion(actionExhaustion[(int)action] * ratio);
    }

    /// <summary>
    /// input is forward (z) and right (x) as seen by the camera; the move goes that way on the
    /// ground at moveSpeed, or less for a stick pushed only part of the way.
    /// </summary>
    public void SetVelocityByInput(Vector3 input, Transform cameraTransform)
    {
        Vector3 forward = cameraTransform.forward;
        forward.y = 0f;
        forward.Normalize();
        Vector3 right = cameraTransform.right;
        right.y = 0f;
        right.Normalize();
        Vector3 direction = forward * input.z + right * input.x;
        float amount = Mathf.Min(1f, direction.magnitude);
        if (amount > 0f)
        {
            direction.Normalize();
        }
        float speed = moveSpeed * amount;
        if (isOnWater)
        {
            speed *= WATER_SPEED_RATIO * skillMgr_SM.SwimSpeedUp;
        }
        velocity.x = direction.x * speed;
        velocity.z = direction.z * speed;
    }

    public void StopMove()
    {
        velocity.x = 0f;
        velocity.z = 0f;
    }

    // The walking speed, kept while riding at the mount's speed.
    private float walkSpeed;

    /// <summary>
    /// The player gets on the creature: it goes along under the player, who moves at its riding
    /// speed.
    /// </summary>
    public void Mount(EntityLiving entity, bool playAnimation)
    {
        if (isRiding)
        {
            return;
        }
        isRiding = true;
        ridingEntity = entity;
        entity.SetRidden(this);
        entity.transform.parent = transform;
        entity.transform.localPosition = Vector3.zero;
        walkSpeed = moveSpeed;
        moveSpeed = entity.ridingSpeedForward;
        MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(NewUIPlaying.MountState.Dismount);
    }

    /// <summary>
    /// The player gets off; the creature stands where the player is.
    /// </summary>
    public void Dismount()
    {
        if (!isRiding)
        {
            return;
        }
        EntityLiving entity = ridingEntity;
        isRiding = false;
        ridingEntity = null;
        moveSpeed = walkSpeed;
        entity.transform.parent = MonoInstance<AnimalCreator>.instance.transform;
        entity.transform.position = pos;
        entity.pos = pos;
        entity.ResetRidden();
        MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(NewUIPlaying.MountState.Summon);
    }

    /// <summary>
    /// Puts the player at position (relative to centerAxis) at rest.
    /// </summary>
    public void Transport(Vector3 position)
    {
        transform.position = position;
        velocity = Vector3.zero;
        ResetAABB();
    }

    /// <summary>
    /// The player's rotation is the view's.
    /// </summary>
    public Quaternion GetRotation()
    {
        return camTransform.rotation;
    }

    public void SetRotation(Quaternion rotation)
    {
        camTransform.rotation = rotation;
    }

    public void OnStartDie()
    {
        velocity = Vector3.zero;
        isGrounded = false;
    }

    public void OnRespawn()
    {
        OnRecoveryAll();
        hungerMgr.OnRecoveryAll();
        lastHurtTime = -100f;
    }

    /// <summary>
    /// Health comes back by amount, up to the maximum.
    /// </summary>
    public void OnRecovery(float amount)
    {
        SetHealth(Mathf.Min(health + amount, MAX_HEALTH));
    }

    public void OnRecoveryAll()
    {
        health = MAX_HEALTH;
        manStatus.SetHealthLevel((int)health);
    }

    /// <summary>
    /// Takes the position from the transform, as after the transform was set directly.
    /// </summary>
    public void ResetAABB()
    {
        pos = transform.position;
        lastPosition = pos;
        RefreshAABB();
    }

    /// <summary>
    /// The player keeps no portal state in these scripts (travel goes through the portal window's
    /// Enter), so there is nothing to reset.
    /// </summary>
    public void ResetOnPortalState()
    {
    }

    /// <summary>
    /// A gain cast (HandHolder.UseGain): Heal gives back its addition of the maximum health; Defence
    /// takes its addition of each creature's damage for its duration; Hypnosis puts the creatures
    /// near the player to sleep at the gain's level.
    /// </summary>
    public void OnGain(GainType gainType, float addition, float duration, int level)
    {
        switch (gainType)
        {
            case GainType.Heal:
                OnRecovery(addition * MAX_HEALTH);
                break;
            case GainType.Defence:
                defenceAddition = addition;
                defenceEndTime = Time.time + duration;
                break;
            case GainType.Hypnosis:
                foreach (var entities in MonoInstance<AnimalCreator>.instance.usingEntityTable)
                {
                    foreach (EntityLiving entity in entities)
                    {
                        if (entity.GetHealth() > 0 && !entity.isTamed && Vector3.Distance(entity.pos, pos) <= HYPNOSIS_DISTANCE)
                        {
                            entity.buffController.SetBuff(BuffType.Sleep, level);
                        }
                    }
                }
                break;
        }
    }

    public override void OnDamage(DamageType damageType, float amount)
    {
        if (IsDead)
        {
            return;
        }
        if ((damageType & DamageType.Entity) == DamageType.Entity && Time.time < defenceEndTime)
        {
            amount *= 1f - defenceAddition;
        }
        health = Mathf.Max(0f, health - amount);
        lastHurtTime = Time.time;
        manStatus.SetHealthLevel(Mathf.CeilToInt(health));
        OnActionComplete(PlayerAction.Hurt, 1f);
        if (IsDead)
        {
            MonoInstance<GameSceneController>.instance.ShowRevive();
            OnStartDie();
        }
    }

    protected override void AwakeInternal()
    {
        isGravity = true;
        flyState = PlayerFlyState.nofly;
        ResetAABB();
        skillMgr_SM = new SkillManager(manStatus);
        skillMgr_SM.Init();
    }

    protected override void StartInternal()
    {
        lastRotation = transform.rotation;
    }

    /// <summary>
    /// Once the world is loaded: magic comes back with time; water state, gravity (not while flying
    /// or on a ladder), the move against the blocks, landing, and auto jump at a one-block step.
    /// </summary>
    protected override void UpdateInternal()
    {
        if (!MonoInstance<World>.instance.isLoaded || IsDead)
        {
            return;
        }
        float deltaTime = Mathf.Min(Time.deltaTime, MAX_DELTA_TIME);
        skillMgr_SM.UpdateTimer(Time.deltaTime);
        lastPosition = pos;
        lastRotation = transform.rotation;
        isOnWater = IsWaterAt(pos.y + 0.1f);
        isInWater = IsWaterAt(pos.y + Height * 0.9f);
        if (isGravity && !isInLadder)
        {
            velocity.y = Mathf.Max(velocity.y - GRAVITY * deltaTime, -MAX_FALL_SPEED);
        }
        float fallSpeed = velocity.y;
        float wantX = velocity.x;
        float wantZ = velocity.z;
        MoveEntity(velocity.x * deltaTime, velocity.y * deltaTime, velocity.z * deltaTime);
        isGrounded = fallSpeed < 0f && velocity.y == 0f;
        if (isGrounded)
        {
            isDoubleJumped = false;
        }

        // Auto jump: walking on the ground into a block whose top is free for the player's height.
        if (GlobalData.autoJump && isGravity && isGrounded && !isOnWater && ((wantX != 0f && velocity.x == 0f) || (wantZ != 0f && velocity.z == 0f)))
        {
            Vector3 direction = new Vector3(wantX, 0f, wantZ).normalized;
            Vector3 ahead = pos + direction * (Width * 0.5f + 0.5f);
            if (IsCollideAt(ahead, 0) && !IsCollideAt(ahead, 1) && !IsCollideAt(ahead, 2) && !IsCollideAt(pos, 2))
            {
                velocity.y = GetJumpSpeed();
                OnActionComplete(PlayerAction.Jump, 1f);
            }
        }
    }

    private bool IsWaterAt(float y)
    {
        Vector3i axis = MonoInstance<World>.instance.centerAxis;
        Map map = MonoInstance<World>.instance.cytarenVib_Map;
        int x = MathHelper.FastFloor(pos.x) + axis.x;
        int by = MathHelper.FastFloor(y) + axis.y;
        int z = MathHelper.FastFloor(pos.z) + axis.z;
        return map.IsBlockExist(x, by, z) && map.GetBlock(x, by, z).IsWater();
    }

    /// <summary>
    /// Whether the block dy above the feet level at point is one entities collide with.
    /// </summary>
    private bool IsCollideAt(Vector3 point, int dy)
    {
        Vector3i axis = MonoInstance<World>.instance.centerAxis;
        Map map = MonoInstance<World>.instance.cytarenVib_Map;
        int x = MathHelper.FastFloor(point.x) + axis.x;
        int y = MathHelper.FastFloor(pos.y + 0.01f) + dy + axis.y;
        int z = MathHelper.FastFloor(point.z) + axis.z;
        if (!map.IsBlockExist(x, y, z))
        {
            return false;
        }
        Block block = map.GetBlock(x, y, z);
        return block.IsSolid() || block.blockProperty.isCollideWithEntity;
    }
}
