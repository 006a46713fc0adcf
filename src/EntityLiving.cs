/*
 * Models a living creature: its health, damage, taming, riding, saving to and loading from NBT,
 * and per-frame behaviour. EntityLiving builds a behaviour tree in StartInternal and evaluates and
 * ticks it each frame in Update. Damage goes through OnDamage, which applies armor and a cooldown,
 * starts buffs and records kills. EntityLivingBuffController shares the entity's materials: it
 * tints them for hurt and frozen states, times buffs out, and deals burning damage back through
 * OnDamage. EntityLivingAnimationController cross-fades named clips on the attached Animation
 * component.
 */
using System;
using System.Collections.Generic;
using BehaviorTree;
using UnityEngine;

/// <summary>
/// Damage, taming and buff state live here; GetNbtData writes the tags that Create reads back, so
/// the two must keep the same tag names and ridable-only fields.
/// </summary>
public class EntityLiving : Entity {
    /// <summary>
    /// Defense scales incoming damage by (25 - defense) / 25, so defense 25 or more blocks all
    /// damage.
    /// </summary>
    private const float MAX_ARMOR_VALUE = 25f;
    /// <summary>
    /// OnDamage ignores any hit that lands within this many time units of lastDamageTime.
    /// </summary>
    private const float DAMAGE_COOL_TIME = 1f;
    /// <summary>
    /// Compared against the larger of the x and z distances to the player, not the straight-line
    /// distance.
    /// </summary>
    private const float MAX_DISTANCE_FOR_RECYCLE = 48;

    // attributes
    public int livingID;
    public AnimalType animalType;
    public bool isDarkMonster;
    [SerializeField]
    protected float health;
    public float damage;
    public float defense;    
    public float rotateSpeed;

    /// <summary>
    /// Built by CreateBevTree in StartInternal, so it is null until Start has run.
    /// </summary>
    public BevNode bevRoot;
    public BevInputData bevInputData;

    // material
    public Material extraMaterial;
    /// <summary>
    /// Every renderer here is given the single cloned extra material, so tinting and light changes
    /// apply to all of them together.
    /// </summary>
    public MeshRenderer[] extraRenderers;

    // fire
    public SimpleEffectType fireType;
    public Transform firePos;

    // audio
    public AudioClip idleAudio;
    public AudioClip hitAudio;
    public AudioClip attackAudio;
    public AudioClip deathAudio;

    // saddle
    public Renderer saddle;

    public Transform particleSpawnPos;
    /* ========== Animation ========== */
    public EntityLivingAnimationController animationController;

    /* ========== Ridden ========== */
    // from XML attribute
    public bool isRidable;
    public bool isRiding;
    public bool isTamed;
    public int feedItemID;
    public int tamingSucceedFavorability;
    public int maxTamingFavorability;
    public float tamingFavorabilityReduceSpeed;
    /// <summary>
    /// Rises by one per accepted feed up to maxTamingFavorability, decays in Update, and drops to 0
    /// when entity damage hits a ridable animal.
    /// </summary>
    protected float tamingFavorability;
    protected float lastFeedTime;
    public float feedTimeInterval;
    public int initTamingProbability;
    public int tamingProbabilityInc;
    /// <summary>
    /// Starts at initTamingProbability on Reset and grows by tamingProbabilityInc after every
    /// taming roll.
    /// </summary>
    protected int currentTamingProbability;

    public float ridingSpeedForward;
    public float ridingSpeedBack;
    public float ridingSpeedHorizontal;
    public float ridingJumpSpeed;
    public int exp;

    public List<DropoutUnion> dropoutItems;

    public float hitTime = 0.0f;
    public float cooltime = 0.0f;
    public float attackDuration = 0f;

    public int maxHatred = 0;   // Max rage
    public int hatred = 0;
    public int hatredDecreasePerSecond = 1;
    /// <summary>
    /// Paces hatred decay in Update; hatred only drops when this reports ready.
    /// </summary>
    Regulator hatredRegulator;

    // tick for Pillager
    public int lastTimeTick;
    // count attack time, for duration increase
    public int rage = 0;
    // max rage
    public int maxRage = 0;
    /// <summary>
    /// Read by CanBeRidden to block remounting for one time unit after ResetRidden.
    /// </summary>
    private float lastDismountTime;
    /// <summary>
    /// Updated only when OnDamage takes its Fall, Entity or Cactus branch, so other damage types do
    /// not restart the cooldown.
    /// </summary>
    private float lastDamageTime;

    // buff type
    public EntityLivingBuffController buffController;
    public Color frozenColor;
    // cloned material
    protected Material clonedExtraMaterial;

    /// <summary>
    /// Set by StopAllAction and cleared by ResumeAction; while set, Update skips AI, buffs and
    /// taming decay unless the entity is being ridden.
    /// </summary>
    private bool isTutorialStop;

    public int maxHealth = 3;
    public float fallDamageReduceRatio = 0.9f;
    public float disappearTime = 2f;

    protected override void AwakeInternal() {
        base.AwakeInternal();
        if(extraMaterial != null) {
            // Instantiate gives each entity its own copy, so colour and light changes on one
            // animal do not spread to others sharing the asset.
            clonedExtraMaterial = Instantiate(extraMaterial) as Material;
            for(int i=0; i<extraRenderers.Length; ++i) {
                extraRenderers[i].material = clonedExtraMaterial;
            }
        }

        health = maxHealth;
        // Starting far in the past lets CanBeRidden pass straight away for a fresh entity.
        lastDismountTime = -100;

        // Built after the extra material clone exists, because the controller keeps the material
        // references it reads in its constructor.
        buffController = new EntityLivingBuffController(this);
        buffController.frozenColor = frozenColor;

        hatredRegulator = new Regulator(1);
    }

    public bool CanBeRidden() {
        // True only when no one is riding and more than one time unit has passed since the last
        // dismount.
        return !isRiding && (MonoInstance<TimeManager>.instance.time - lastDismountTime > 1);
    }

    // check if entity1 can attack entity2
    public bool CheckAttack(Entity entity) {
        // Both rays start at half height, so the line of sight is tested between body centres
        // rather than feet.
        Vector3 entityCenter = pos;
        entityCenter.y += Height/2;

        Vector3 otherEntityCenter = entity.pos;
        otherEntityCenter.y += entity.Height/2;
        PhysicsHelper.RayHitInfo hitInfo;
        Vector3 toOther = (otherEntityCenter - entityCenter);
        // Shortened by half the target's width so the ray stops near the target's surface; for
        // example, centres 5 apart with width 1 give a 4.5-long ray. Returns true only when
        // nothing blocks that ray.
        float rayLength = (toOther.magnitude - entity.Width / 2);
        Ray ray = new Ray(entityCenter, otherEntityCenter-entityCenter);
        if(!PhysicsHelper.RayCast(ray, out hitInfo, rayLength, rayLength, true, true)) {
            return true;
        }else {
            return false;
        }
    }

    public override void Create(LibNbt.Tags.NbtCompound entityCompound) {
        // A dark monster is skipped while the world is loaded and its type is already at the
        // creator's max count; other animals always continue.
        if (isDarkMonster == false || MonoInstance<World>.instance.isLoaded == false ||
           MonoInstance<AnimalCreator>.instance.GetCurrentCount(animalType) < MonoInstance<AnimalCreator>.instance.GetMaxCount(animalType)) {

            Vector3 pos = new Vector3(entityCompound.Get<LibNbt.Tags.NbtFloat>("x").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("y").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("z").Value);

            // Stays at zero if the saved compound has no chunk centre tags, since any exception
            // from reading them is swallowed.
            Vector3i cid = Vector3i.Zero;
            try {
                cid = new Vector3i(entityCompound.Get<LibNbt.Tags.NbtInt>("cx").Value, 0, entityCompound.Get<LibNbt.Tags.NbtInt>("cz").Value);
            }
            catch (Exception) {
            }

            // During the day a dark monster is only restored if it lies within
            // MAX_DISTANCE_FOR_RECYCLE on both x and z; for example, offsets of 60 and 10 give 60,
            // which is more than 48, so it is dropped.
            if (isDarkMonster == false || MonoInstance<DayNightCycleController>.instance.IsAtNight() ||
                (Mathf.Max(Mathf.Abs(pos.x - MonoInstance<World>.instance.obleTro_Man.lastPosition.x), Mathf.Abs(pos.z - MonoInstance<World>.instance.obleTro_Man.lastPosition.z))) <= MAX_DISTANCE_FOR_RECYCLE) {

                Quaternion id = new Quaternion(entityCompound.Get<LibNbt.Tags.NbtFloat>("rotX").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("rotY").Value,
                    entityCompound.Get<LibNbt.Tags.NbtFloat>("rotZ").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("rotW").Value);
                // Ridable animals also restore favor and probability, the two tags GetNbtData
                // writes only for them.
                if (isRidable == true) {
                    MonoInstance<AnimalCreator>.instance.AddCreateRequest(new AnimalCreateRequest(animalType, pos, id, entityCompound.Get<LibNbt.Tags.NbtFloat>("health").Value, entityCompound.Get<LibNbt.Tags.NbtInt>("timeTick").Value,
                        entityCompound.Get<LibNbt.Tags.NbtFloat>("favor").Value, entityCompound.Get<LibNbt.Tags.NbtInt>("probability").Value,
                        (BuffType)entityCompound.Get<LibNbt.Tags.NbtInt>("buffType").Value, entityCompound.Get<LibNbt.Tags.NbtInt>("buffLevel").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("buffPassedTime").Value, cid));
                }
                else {
                    MonoInstance<AnimalCreator>.instance.AddCreateRequest(new AnimalCreateRequest(animalType, pos, id, entityCompound.Get<LibNbt.Tags.NbtFloat>("health").Value, entityCompound.Get<LibNbt.Tags.NbtInt>("timeTick").Value,
                        (BuffType)entityCompound.Get<LibNbt.Tags.NbtInt>("buffType").Value, entityCompound.Get<LibNbt.Tags.NbtInt>("buffLevel").Value, entityCompound.Get<LibNbt.Tags.NbtFloat>("buffPassedTime").Value, cid));
                }
            }
        }
    }

    /*====================== bevNode/bevCondition =========================*/
    virtual protected void AddExtraBevTreeNode() {

    }

    private void CreateBevTree() {
        // The die node is added first and sleep second; AddExtraBevTreeNode lets subclasses append
        // further children after them.
        bevRoot = new BevNodePrioritySelector(null);
        BevNode dieNode = new AnimalBehavior_Die(bevRoot);
        bevRoot.AddChildNode(dieNode);
        // Dragons get no sleep behaviour.
        if(animalType != AnimalType.dragon) {
            bevRoot.AddChildNode(new AnimalBehavior_Sleep(bevRoot));
        }
        AddExtraBevTreeNode();
    }

    /// <summary>
    /// Entries sharing an item id are grouped, each entry rolls its own chance, and one fall object
    /// carries the summed count for that id.
    /// </summary>
    public virtual void DropItems() {
        if(dropoutItems != null) {
            // Bit j marks entry j as already counted, so later entries with an id seen earlier are
            // skipped by the outer loop.
            int bitMask = 0;
            for(int i=0; i<dropoutItems.Count; i++) {
                if((bitMask & (1<<i)) == 0) {
                    int dropItemID = dropoutItems[i].id;
                    int dropNum = 0;
                    // For example, entries A 50%, B 100%, A 50% give: i = 0 rolls entries 0 and 2
                    // for A, yielding 0 to 2 items; i = 1 drops one B; i = 2 is skipped.
                    for(int j=i; j<dropoutItems.Count; j++) {
                        if(dropItemID == dropoutItems[j].id) {
                            // Range(0, 100) returns 0 to 99, so 100 always succeeds and 0 never
                            // does.
                            if(UnityEngine.Random.Range(0, 100) < dropoutItems[j].probabilityPercentage) {
                                dropNum ++;
                            }
                            bitMask |= (1<<j);
                        }
                    }

                    // Nothing drops in the tutorial, though the rolls still happen.
                    if(dropNum > 0 && !MonoInstance<World>.instance.isTutorial)  
                        MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, dropItemID, dropNum);
                }
            }
        }
    }

    public float GetDistanceFromPlayer() { 
        // Uses the larger of the x and z gaps; height is ignored.
        return Mathf.Max(Mathf.Abs(lastPosition.x - MonoInstance<World>.instance.obleTro_Man.lastPosition.x), 
                            Mathf.Abs(lastPosition.z - MonoInstance<World>.instance.obleTro_Man.lastPosition.z));

    }

    // return material for color change
    public Material GetExtraMaterial() {
        return clonedExtraMaterial;
    }

    public float GetHealth() {
        return health;
    }

    /* return cloned material */
    public Material GetMaterial() {
        return clonedMaterial;
    }

    public override LibNbt.Tags.NbtCompound GetNbtData() {
        // Tamed or dead entities are not saved, so Create never recreates them.
        if(isTamed || health <= 0) {
            return null;
        }
        LibNbt.Tags.NbtCompound entityCompound = new LibNbt.Tags.NbtCompound();
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("id", entityID));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("x", lastPosition.x));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("y", lastPosition.y));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("z", lastPosition.z));
        // Stores the world centre axis as the chunk reference that Create reads back as cid.
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("rotX", lastRotation.x));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("rotY", lastRotation.y));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("rotZ", lastRotation.z));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("rotW", lastRotation.w));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("health", health));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("timeTick", lastTimeTick));
        if(isRidable == true) {
            entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("favor", tamingFavorability));
            entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("probability", currentTamingProbability));

        }
        // Buff state is saved so it can be restored later through the AnimalCreateRequest fields
        // Create passes along.
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("buffType", (int)buffController.GetBuff()));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtInt("buffLevel", buffController.BuffLevel));
        entityCompound.Tags.Add(new LibNbt.Tags.NbtFloat("buffPassedTime", buffController.PassedTime));
        return entityCompound;
    }

    public bool IsAwayFromPlayer() {
        return GetDistanceFromPlayer() > MAX_DISTANCE_FOR_RECYCLE;
    }

    public virtual bool IsBoss() {
        return false;
    }

    public bool IsFriendly() {
        // True for tamed animals, or for ridable ones whose favor has reached the success
        // threshold even before a taming roll succeeds.
        return (isRidable && tamingFavorability >= tamingSucceedFavorability) || isTamed;
    }

    public bool IsNearMapEdge() {
        // Outside the boss stage no position counts as near the edge.
        if (!MonoInstance<World>.instance.isInBossStage) {
            return false;
        }

        // Converted to world block coordinates by adding the centre axis, then shifted right by 4
        // to get chunk indices.
        Vector3i posi = (Vector3i)pos;
        posi.x += MonoInstance<World>.instance.centerAxis.x;
        posi.z += MonoInstance<World>.instance.centerAxis.z;
        int chunkX = posi.x >> 4;
        int chunkZ = posi.z >> 4;
        // Inside a 4x4 chunk square from -2 to 1; for example, world x = -20 gives -2 (inside),
        // while x = 32 gives 2 (edge).
        if(chunkX >= -2 && chunkX <= 1 && chunkZ >= -2 && chunkZ <= 1) {
            return false;
        }else{
            return true;
        }
    }

    // x, y, z are input velocity of entity
    // entity's velocity will add pushVelocity
    public override void MoveEntity(float x, float y, float z) {
        float deltaTime = Time.deltaTime;
        // Push velocity is added per frame; neighbours are pushed by the entity's own move only,
        // so a push never feeds the next.
        float xd = x + pushVelocity.x * deltaTime;
        float yd = y + pushVelocity.y * deltaTime;
        float zd = z + pushVelocity.z * deltaTime;
        base.MoveEntity(xd, yd, zd);
        PushEntity(x, y, z);
    }

    // Animal damage them
    public override void OnDamage(DamageType damageType, float amount) {
        OnDamage(damageType, amount, 0);
    }

    public override void OnDamage(DamageType damageType, float amount, int buffLevel) {
        // Tamed animals take no damage of any kind.
        if (isTamed) {
            return;
        }

        // Fall damage is always ignored, and so is any hit within DAMAGE_COOL_TIME of the last
        // recorded one.
        if(damageType == DamageType.Fall || MonoInstance<TimeManager>.instance.time - lastDamageTime < DAMAGE_COOL_TIME) {
            return;
        }
        
        if(damageType == DamageType.Entity && isRidable) {
            // Any entity hit wipes taming progress, even one the armor reduces to zero.
            tamingFavorability = 0f;
        }

        // For example, defense 5 and amount 10 give (25 - 5) / 25 * 10 = 8; defense above 25 makes
        // the factor negative, and the clamp turns it into 0.
        amount = Mathf.Max((MAX_ARMOR_VALUE - defense)/MAX_ARMOR_VALUE * amount, 0);
        if(health > 0) {    // This dude's not dead
            if (damageType == DamageType.Fall || (damageType & DamageType.Entity) == DamageType.Entity || damageType == DamageType.Cactus) {
                // Once rage has reached maxRage, entity hits no longer flag isHited, so the
                // behaviour tree is not told to react.
                if (maxRage > 0 && rage >= maxRage && (damageType & DamageType.Entity) == DamageType.Entity) {
                    // won't attack, and increases duration
                    bevInputData.isHited = false;
                }else {
                    bevInputData.isHited = true;
                }

                lastDamageTime = MonoInstance<TimeManager>.instance.time;

                // Frozen takes precedence when both the Frozen and Burning flags are set.
                if ((damageType & DamageType.Frozen) == DamageType.Frozen) {
                    buffController.SetBuff(BuffType.Frozen, buffLevel);
                }
                else if ((damageType & DamageType.Burning) == DamageType.Burning) {
                    buffController.SetBuff(BuffType.Burning, buffLevel);
                }
            }
            health = Mathf.Max(health-amount, 0);
            if(IsBoss() && MonoInstance<World>.instance.isInBossStage) {
                // The boss bar shows a 0 to 1 fraction of maxHealth.
                MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealth(health/maxHealth);
                if(health <= 0) {
                    MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealthVisibility(false);
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(GlobalStringManager.dict["kill_boss"], false);
                    MonoInstance<AudioManager>.instance.StopDungeonMusic();
                    GlobalData.coins += MonoInstance<World>.instance.bossDungeonInfo.coinRewards;
                    // flurry
                    Platform.FlurryDungeonSuccess(MonoInstance<World>.instance.dungeonIndex);
                }
            }

            // damage other entity
            if((damageType & DamageType.Entity) == DamageType.Entity && health > 0) {
                // Hatred and rage grow only from entity hits that leave the animal alive.
                hatred = maxHatred;
                rage++;
            }
            // A kill is counted unless the damage type is Cactus alone; any other flag in the type
            // counts.
            if(health <= 0 && (damageType|DamageType.Cactus) != DamageType.Cactus) {
                AddKillCountRecord();
            }

            if(health > 0) {
                MonoInstance<AudioManager>.instance.PlayAnimalAudio(hitAudio);
            }
            // The red hurt flash plays even on the killing blow.
            buffController.PlayAnimHurt();
        }
    }

    public override void Recycle(bool removeFromChunk = false) {
        if(removeFromChunk) {
            // Resets the saved chunk before recycling when asked to.
            ResetSavedChunk();
        }
        // A ridden animal is never queued for recycling.
        if(!isRiding) {
            MonoInstance<AnimalCreator>.instance.AddRecycleRequest(this);
        }
    }

    public override void Reset() {
        base.Reset();
        // Skipped in the editor; in play it restores health, AI input, buffs, hatred, rage, taming
        // chance and full material light.
        if(Application.isPlaying){
			health = maxHealth;
            lastTimeTick = -1;
            bevInputData.Reset();
            isRiding = false;
            buffController.Reset();
            hatredRegulator.Reset();
            rage = 0;
            currentTamingProbability = initTamingProbability;
            clonedMaterial.SetFloat("_Light", 1);
            if(clonedExtraMaterial != null) {
                clonedExtraMaterial.SetFloat("_Light", 1);
            }
		}
    }

    public void ResetRidden() {
        isRiding = false;
        // Restores the vertical bounds to pos.y through pos.y + Height, undoing the 300-unit drop
        // from SetRidden.
        aabb.MinY = pos.y;
        aabb.MaxY = pos.y + Height;
        RefreshAABB();
        // Starts the one-unit remount delay that CanBeRidden checks.
        lastDismountTime = MonoInstance<TimeManager>.instance.time;
    }

    public void ResumeAction() {
        isTutorialStop = false;
        animationController.PlayAnimWalk();
    }

    public void SetHealth(float newHealth) {
        health = newHealth;
    }

    void SetMaterialLight(Vector3i posi) {
        // Light is only sampled when a block exists at that cell, sky light is not pending, and
        // the chunk mesh is up to date; otherwise the previous _Light value stays.
        if(MonoInstance<World>.instance.obleTro_Map.IsBlockExist(posi.x, posi.y, posi.z) && !MonoInstance<World>.instance.NeedUpdateSkyLight){
            int cX = posi.x >> 4;
            int cZ = posi.z >> 4;
            if(!MonoInstance<World>.instance.obleTro_Map.GetChunk(cX, cZ).needGenMesh){    
                int lightV = MonoInstance<World>.instance.obleTro_Map.GetBlockLightValue(posi.x, posi.y, posi.z);
                // The block light level indexes World.lightValue, and the same value goes to both
                // cloned materials.
                clonedMaterial.SetFloat("_Light", World.lightValue[lightV]);
                if(clonedExtraMaterial != null) {
                    clonedExtraMaterial.SetFloat("_Light", World.lightValue[lightV]);
                }
            }
        }
    }

    public void SetRidden(S_EssePlayer player) {
        isRiding = true;
        // hide horse
        aabb.Offset(-Vector3.up * 300);

        // set animation
        animationController.PlayAnimWalk();
    }

    public void SetTamingState(float favorability, int probability) {
        tamingFavorability = favorability;
        currentTamingProbability = probability;
    }

    virtual protected void SpawnFavorParticle() {
        // spawn particle
        
    }

    public void SpawnSmoke() {
        Vector3 spawnPos = pos;
        spawnPos.y += Height/2;
        MonoInstance<SimpleEffectPool>.instance.CreateSimple(SimpleEffectType.Smoke, spawnPos);
    }
    /// <summary>
    /// bevInputData must be filled in before CreateBevTree so the tree nodes can see the entity and
    /// the player.
    /// </summary>
    protected override void StartInternal() {
        base.StartInternal();

        canAutoSwing = true;
        bevInputData.entity = this;
        bevInputData.entityPlayer = MonoInstance<World>.instance.obleTro_Man;
        CreateBevTree();
    }

    public void StopAllAction(bool resetAnimation = false) {
        isTutorialStop = true;
        if (resetAnimation) {
            animationController.PlayAnimIdle();
        }
    }

    protected void Update() {
        // Same world-coordinate conversion as IsNearMapEdge, and posi is reused by
        // SetMaterialLight.
        Vector3i posi = (Vector3i)pos;
        posi.x += MonoInstance<World>.instance.centerAxis.x;
        posi.z += MonoInstance<World>.instance.centerAxis.z;
        // With no block at the animal's cell, nothing updates; a dark monster caught there in
        // daylight is recycled.
        if(!MonoInstance<World>.instance.obleTro_Map.IsBlockExist(posi.x, posi.y, posi.z) && animalType != AnimalType.dragon) {  // the chunk of animal doesn't exist
            if(isDarkMonster == true && !MonoInstance<DayNightCycleController>.instance.IsAtNight()) {   // the time isn't night any more
                Recycle();
            } // else do nothing
        }else if(isRiding) {
            // set direction
            Quaternion oldRotation = MonoInstance<S_CamController>.instance.transform.rotation;
            Quaternion finalRotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
            // Eases toward the camera's yaw at a rate of deltaTime * 5 per frame.
            transform.rotation  = Quaternion.Lerp(transform.rotation, finalRotation, Time.deltaTime * 5);
            MonoInstance<S_CamController>.instance.transform.rotation = oldRotation;

            // set material light
            SetMaterialLight(posi);
        }else if(!isTutorialStop) {   // update action
            // Far non-boss animals stop animating and run only UpdateInternal, skipping the
            // behaviour tree; a dark monster in daylight is excluded from this shortcut and keeps
            // full updates.
            if(GetDistanceFromPlayer() > 50 && !IsBoss() && (!isDarkMonster || MonoInstance<DayNightCycleController>.instance.IsAtNight())) {
                animationController.StopAllAnimation();
                UpdateInternal();
                return;
            }

            base.Update();
            
            // evaluate behavior tree
            bevInputData.deltaTime = Time.deltaTime;
            // Tick only runs when Evaluate accepts the input.
            if(bevRoot.Evaluate(bevInputData)) {
                bevRoot.Tick(bevInputData);
            }

            // reduce movement when frozen
            if(buffController.GetBuff() == BuffType.Frozen) {
                // Applied after the tree and base.Update have set velocity; for example, a
                // SpeedReduce of 0.5 halves horizontal speed while vertical speed is untouched.
                velocity.x *= buffController.SpeedReduce;
                velocity.z *= buffController.SpeedReduce;
            }

            // reduce taming probability
            if (isRidable && !isTamed &&MonoInstance<TimeManager>.instance.time - lastFeedTime > feedTimeInterval) {
                // Favor decays only once feedTimeInterval has passed since the last feed; for
                // example, a speed of 0.5 over 4 seconds removes 2, and the value is clamped at 0.
                tamingFavorability -= tamingFavorabilityReduceSpeed * Time.deltaTime;
                if (tamingFavorability < 0) {
                    tamingFavorability = 0;
                }
            }

            buffController.Update();

            // hatredRegulator
            if(hatred > 0 && hatredRegulator.IsReady(Time.deltaTime)){
                // Drops by hatredDecreasePerSecond each time the regulator is ready, never going
                // below 0.
                hatred = Mathf.Max(0, hatred - hatredDecreasePerSecond);
            }

            // set material light
            SetMaterialLight(posi);
        }
    }

    /* tame */
    public virtual bool AddFavorability() {
        // Returns false when no feed is accepted; once it gets past the interval check it returns
        // true even if taming fails.
        if (!isRidable || health <= 0 || isTamed) {
            return false;
        }

        if (MonoInstance<TimeManager>.instance.time - lastFeedTime < feedTimeInterval) {
            return false;
        }

        MonoInstance<AudioManager>.instance.PlayAnimalAudio(idleAudio);

        if(MonoInstance<World>.instance.isTutorial) {
            MonoInstance<TutorialManager>.instance.IsFeeded = true;
        }

        // Favor increases only while below maxTamingFavorability, so it never exceeds the cap.
        if (tamingFavorability < maxTamingFavorability) {
            tamingFavorability++;
        }
        lastFeedTime = MonoInstance<TimeManager>.instance.time;

        SpawnFavorParticle();

        // tame !
        if(!MonoInstance<World>.instance.tamedEntityManager.IsEntityTamed(entityID) && tamingFavorability >= tamingSucceedFavorability
           && MonoInstance<World>.instance.obleTro_Man.skillMgr_SM.CanUseMount()) {
            // For example, with an initial chance of 20 and an increment of 10, the first roll has
            // a 20 in 100 chance, the next 30, and so on.
            if(UnityEngine.Random.Range(0, 100) < currentTamingProbability) {
                isTamed = true;
                MonoInstance<World>.instance.tamedEntityManager.AddTamedEntity(this);
                buffController.Reset();

                if(saddle != null) {
                    saddle.enabled = true;
                }
            }
            // The chance grows after every roll, whether it succeeded or not.
            currentTamingProbability += tamingProbabilityInc;
        }
        return true;
    }

    // experience 
    public void AddKillCountRecord() {
        if (GlobalData.achievementManager != null) {
            GlobalData.achievementManager.AddKillCount(livingID, 1);
        }
        // Also called from OnDamage on a counted kill.
        MonoInstance<MissionController>.instance.killCounter.AddKillCount(livingID);
    }

    public void AddPlayerExperience() {
        MonoInstance<World>.instance.obleTro_Man.skillMgr_SM.AddExperience(exp);
    }

}

/* buff controller */
public class EntityLivingBuffController {
    // hit animation
    private const float HURT_DURATION = 0.5f;
    /// <summary>
    /// True from PlayAnimHurt until HURT_DURATION has passed, while Update fades the red tint back
    /// to buffColor.
    /// </summary>
    private bool isInHurt;
    private float lastHurtTime;

    // buff animation
    private const float BURNING_DURATION = 8;
    private const float FROZEN_DURATION = 8;    // frozen duration

    private BuffType buffType;
    private Color buffColor;
    private int buffLevel;
    /// <summary>
    /// The start of the current buff, measured against BuffAttributes durations; Reset with
    /// passedTime moves it back so a loaded buff continues where it left off.
    /// </summary>
    private float lastBuffChangeTime;

    private EntityLiving entity;

    /// <summary>
    /// References taken once in the constructor, so they must already exist when EntityLiving
    /// builds this controller.
    /// </summary>
    private Material entityMaterial;
    private Material entityExtraMaterial;

    public Color normalColor = Color.white;
    public Color frozenColor;
    /// <summary>
    /// Paces burning damage ticks in Update and is restarted when burning begins.
    /// </summary>
    Regulator burningRegulator;
    GameObject burningFire;

    public EntityLivingBuffController(EntityLiving entity) {
        this.entity = entity;
        entityMaterial = entity.GetMaterial();
        entityExtraMaterial = entity.GetExtraMaterial();
        buffType = BuffType.None;
        burningRegulator = new Regulator(0.7f);
    }

    public BuffType GetBuff() {
        return buffType;
    }

    public void PlayAnimHurt() {
        lastHurtTime = MonoInstance<TimeManager>.instance.time;
        isInHurt = true;
        entityMaterial.color = Color.red;
        if(entityExtraMaterial != null) {
            entityExtraMaterial.color = Color.red;
        }
    }

    /// <summary>
    /// Clears state only; it leaves the material colour and any fire effect as they are, which
    /// ResetAllEffect handles.
    /// </summary>
    public void Reset() {
        isInHurt = false;

        buffType = BuffType.None;
        buffColor = normalColor;
        buffLevel = 0;
    }

    public void Reset(BuffType type, int level, float passedTime) {
        Reset();
        burningRegulator.Reset();
        // SetBuff applies the colour and fire effect, then lastBuffChangeTime is moved back by
        // passedTime.
        SetBuff(type, level);
        // use setbuff to avoid recovering effect
        lastBuffChangeTime = MonoInstance<TimeManager>.instance.lastTime - passedTime;
    }

    public void ResetAllEffect() {
        if(burningFire != null) {
            burningFire.SetActiveRecursively(false);
            burningFire = null;
        }

        entityMaterial.color = normalColor;
        if(entityExtraMaterial != null) {
            entityExtraMaterial.color = normalColor;
        }
    }

    public void SetBuff(BuffType buffType, int buffLevel) {
        if(buffType == BuffType.Burning) {
            // Fire spawns and the regulator restarts only when switching into burning; burning
            // again while already burning only refreshes the start time below.
            if(this.buffType != BuffType.Burning) {
                if(burningFire == null) {
                    if(entity.firePos != null) {
                        // The effect attaches at firePos when one is set, otherwise at the
                        // entity's own transform.
                        burningFire = MonoInstance<SimpleEffectPool>.instance.CreateSimple(entity.fireType, entity.firePos);
                    }else {
                        burningFire = MonoInstance<SimpleEffectPool>.instance.CreateSimple(entity.fireType, entity.transform);
                    }
                }
                burningRegulator.Reset();
            }
        }else {
            // Any buff other than burning, including None, removes the fire effect.
            if(burningFire != null) {
                burningFire.SetActiveRecursively(false);
                burningFire = null;
            }
        }
        this.buffType = buffType;
        // Every call restarts the duration, so reapplying a buff extends it.
        lastBuffChangeTime = MonoInstance<TimeManager>.instance.time;
        if(buffType == BuffType.Frozen) {
            buffColor = frozenColor;
        }else {
            buffColor = normalColor;
        }
        entityMaterial.color = buffColor;
        if(entityExtraMaterial != null) {
            entityExtraMaterial.color = buffColor;
        }

        this.buffLevel = buffLevel;
    }

    public void Update() {
        // change animal color
        if(isInHurt) {
            Color nowColor = entityMaterial.color;

            if(MonoInstance<TimeManager>.instance.time - lastHurtTime < HURT_DURATION) {
                // Eases from red toward the buff colour for HURT_DURATION, then snaps to it and
                // clears the hurt flag.
                nowColor = Color.Lerp(nowColor, buffColor, Time.deltaTime * 7);
            }else {
                nowColor = buffColor;
                isInHurt = false;
            }

            entityMaterial.color = nowColor;
            if(entityExtraMaterial != null) {
                entityExtraMaterial.color = nowColor;
            }
        }

        // buff effect duration
        if(buffType == BuffType.Frozen) {
            // buffLevel indexes the BuffAttributes tables, so it must be a valid index for them.
            if(MonoInstance<TimeManager>.instance.time - lastBuffChangeTime > BuffAttributes.frozenDuration[buffLevel]) {
                SetBuff(BuffType.None, 0);
            }
        }else if(buffType == BuffType.Burning) {
            if(burningRegulator.IsReady(Time.deltaTime)) {
                // These ticks go through EntityLiving.OnDamage, so armor applies and any tick
                // within DAMAGE_COOL_TIME of the last recorded damage is ignored.
                entity.OnDamage(DamageType.Burning, BuffAttributes.burningDamage[buffLevel]);
            }

            // Burning also ends as soon as the entity is in or on water.
            if(MonoInstance<TimeManager>.instance.time - lastBuffChangeTime > BuffAttributes.burningDuration[buffLevel] || entity.isInWater || entity.isOnWater) {
                SetBuff(BuffType.None, 0);
            }
        }else if(buffType == BuffType.Sleep) {
            if(MonoInstance<TimeManager>.instance.time - lastBuffChangeTime > BuffAttributes.sleepDuration[buffLevel]) {
                SetBuff(BuffType.None, 0);
            }
        }

    }

    /* getters */
    public int BuffLevel {
        get {
            return buffLevel;
        }
    }

    public float PassedTime {
        get {
            // Elapsed time since the buff started, saved by GetNbtData as buffPassedTime.
            return MonoInstance<TimeManager>.instance.lastTime - lastBuffChangeTime;
        }
    }

    public float SpeedReduce {
        get {
            // 1.0 leaves speed unchanged when not frozen.
            if(buffType == BuffType.Frozen) {
                return BuffAttributes.frozenSpeedReduce[buffLevel];
            }else {
                return 1.0f;
            }
        }
    }


}




/// <summary>
/// Plays each action by cross-fading to a fixed clip name on the attached Animation component,
/// which must contain those clips.
/// </summary>
public class EntityLivingAnimationController : MonoBehaviour {
    private static string additionAttackAnimName = "addition_attack";
    private static string attackAnimName = "attack";
    private static string dieAnimName = "die";
    private static string eatAnimName = "eat";
    private static string flyAnimName = "fly";
    private static string glideAnimName = "glide";
    private static string hitedAnimName = "hited";
    private static string idleAnimName = "idle";
    private static string walkAnimName = "walk";

    public bool hasDeathAnimation = true;

    public void PlayAnimAdditionAttack() {
        GetComponent<Animation>().CrossFade(additionAttackAnimName, 0.1f);
    }
    public void PlayAnimAttack() {
        GetComponent<Animation>().CrossFade(attackAnimName, 0.1f);
    }
    public void PlayAnimEat() {
        GetComponent<Animation>().CrossFade(eatAnimName, 0.1f);
    }
    public void PlayAnimFly() {
        GetComponent<Animation>().CrossFade(flyAnimName, 0.1f);
    }
    public void PlayAnimGlide() {
        GetComponent<Animation>().CrossFade(glideAnimName, 0.1f);
    }
    public void PlayAnimHited() {
        GetComponent<Animation>().CrossFade(hitedAnimName, 0.1f);
    }
    public void PlayAnimIdle() {
        GetComponent<Animation>().CrossFade(idleAnimName, 0.1f);
    }
    public void PlayAnimRun() {
        // Running reuses the walk clip at 2.5 times speed.
        GetComponent<Animation>()[walkAnimName].speed = 2.5f;
        GetComponent<Animation>().CrossFade(walkAnimName, 0.1f);
    }
    public void PlayAnimWalk() {
        // Walking sets the speed back to 1 in case PlayAnimRun last changed it, and uses a slower
        // 0.2 fade.
        GetComponent<Animation>()[walkAnimName].speed = 1.0f;
        GetComponent<Animation>().CrossFade(walkAnimName, 0.2f);
    }
    public void PlayDieAnim() {
        // Without a death clip, all animation simply stops.
        if(hasDeathAnimation) {
            GetComponent<Animation>().CrossFade(dieAnimName, 0.1f);
        }else {
            StopAllAnimation();
        }
    }
    public void StopAllAnimation() {
        GetComponent<Animation>().Stop();
    }
}
