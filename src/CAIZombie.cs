/*
 * Drives a zombie enemy through a tick-based state machine: each Action* override runs for the
 * current EAIActions state and returns the state for the next tick. Targets come from
 * FindNewTarget, which scans an overlap sphere on the "Building", "Attackable" and "PickableItems"
 * layers and picks the player by noise, view-cone triangles and line of sight, or falls back to
 * buildable items, NPCs, pickable items and creatures. Movement goes through the NavMeshAgent
 * toward a point 1.5 units short of the target, and attacks start a delayed SendDamage coroutine
 * that rechecks range before sending "TakeDamage". TakeDamage, CheckHealth and the enable/disable
 * hooks share the isDead, isStaggered and isAlarmed flags, and alarm changes are mostly paired
 * with EnemySpotted/EnemyDespotted calls on the day-night cycle.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GlobalComponent;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CAIZombie : CAIBase
{
    [Header("Связь параметров в объекте синхронизации CWorldObjectBaseParameters и параметров CAISimple")]
    [Header("parameters.health - жизни AI(aiHealth применяется только для скейла хелсбара)")]
    [Header("parameters.type - тип модельки из набора graphicModels")]
    public GameObject[] graphicModels;

    /// <summary>
    /// Grows in ActionEat each eat tick and is reset to 0 once it passes eatTime.
    /// </summary>
    private float eatTimer=0;

    /// <summary>
    /// Shared range for CanAttackTarget, the recheck inside SendDamage and the arrival tests at the
    /// end of ActionWalk.
    /// </summary>
    public float attackDistance = 1;
    public float attackDamage = 20;
    public float moveSpeed = 2;

    public float eatTime = 2;

    /// <summary>
    /// Length of both view-cone triangles; doubled, it is also the radius AlertEveryoneAround uses.
    /// </summary>
    public float viewDistance = 12;
    public float rebuildPathTime = 2;
    /// <summary>
    /// Counts down by aiTickRate per walk tick; when it drops below zero the destination is
    /// reissued and the timer refilled from rebuildPathTime.
    /// </summary>
    private float rebuildPathTimer = 0;

    public int looseAfterChecksCount = 10;
    /// <summary>
    /// Counts blocked line-of-sight checks in ActionWalk and drops the target once it goes below
    /// zero: starting at 10 it falls 9, 8, ... 0, -1, so the target is lost on the 11th blocked
    /// check. A clear line does not refill it, so blocked checks need not be consecutive.
    /// </summary>
    private int _looseAfterChecksCount = 10;

    /// <summary>
    /// Both are damage thresholds in TakeDamage; blood only plays inside the stagger branch, so it
    /// needs a hit at least as large as both values while staggerDisabled is false.
    /// </summary>
    public float aiBloodStartsAt= 10;
    public float aiStaggerStartsAt= 10;
    private Vector3 floatingTextShift = new Vector3(0f, 3f, 0f);
    public Collider collisionObject;
    public LayerMask collideMask;
    public LayerMask targetBuildingsMask;
    public List<GameObject> graphicModelVariations;

    /// <summary>
    /// Last destination point; when currentTarget is null it holds the roaming point and drives the
    /// distance tests in ActionWalk.
    /// </summary>
    private Vector3 currentTargetVec;
    private GameObject currentTarget;
    private bool isDead = false;
    private bool isStaggered = false;

    /// <summary>
    /// Half-width offsets, rotated by the zombie's rotation and added to or subtracted from the
    /// point viewDistance ahead, that form the far corners of the narrow and wide view triangles.
    /// </summary>
    public Vector3 ViewConeSmall;
    public Vector3 ViewConeWide;

    public List<CAILootTable> lootTable;

    /// <summary>
    /// When set, InitAwake picks a random parameters.type and OnEnable picks a random
    /// parameters.intVarible01.
    /// </summary>
    public bool randomSkinOnAwake = false;
    public bool canRoam = false;
    public float roamtimer = 15f;
    /// <summary>
    /// Runtime roam countdown, reduced by aiTickRate on idle ticks only while canRoam is set;
    /// OnEnable starts it at a random value in [0, roamtimer].
    /// </summary>
    private float _roamtimer = 15f;
    public bool neverLooseTarget = false;

    /// <summary>
    /// Stagger duration set by TakeDamage to damage / 70 and consumed in aiTickRate steps by
    /// ActionStagger; for example a 35-damage hit gives 0.5.
    /// </summary>
    private float actionTimer = 1.5f;

    [FMODUnity.EventRef]
    public string FMODEvent_Zombie_TakeDamage;
    /// <summary>
    /// Each event instance is created once in InitAwake from the path above it and restarted with
    /// start() on every use.
    /// </summary>
    FMOD.Studio.EventInstance FMODEventInstance_Zombie_TakeDamage;
    [FMODUnity.EventRef]
    public string FMODEvent_Zombie_Roam;
    FMOD.Studio.EventInstance FMODEventInstance_Zombie_Roam;
    [FMODUnity.EventRef]
    public string FMODEvent_Zombie_Attack;
    FMOD.Studio.EventInstance FMODEventInstance_Zombie_Attack;

    public ParticleSystem bloodParticleSystem;
    public GameObject stunStatusObject;
    /// <summary>
    /// Raised for 3 seconds by StaggerDelay after a stagger, so further hits in that window hurt
    /// but do not stagger again.
    /// </summary>
    private bool staggerDisabled = false;

    /// <summary>
    /// Centre of roaming; set after the navmesh snap in InitAwake and again in OnEnable.
    /// </summary>
    [UnityEngine.HideInInspector] public Vector3 onEnablePosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Mask of the "Building", "Attackable" and "PickableItems" layers, built in InitAwake and used
    /// for target scans, the player line check and AlertEveryoneAround.
    /// </summary>
    private int buildingLayerMask;

    public Color floatingTextColorHealth;

    private Texture modelTex;

    /// <summary>
    /// Scratch unit vector from the zombie to its target, used to pull each destination 1.5 units
    /// short of the target.
    /// </summary>
    private Vector3 targetVector;

    protected override void InitAwake()
    {
        base.InitAwake();
        // Health at awake is kept as the maximum that the enemy health bar scales against.
        defaultHealth = parameters.health;
        onEnablePosition = transform.position;
        //поиск ближайшей области на нав-мэше, и установка в неё
        NavMeshHit closestHit2;
        // Searches up to 500 units for the nearest navmesh point; the agent is switched on only
        // when one is found, otherwise ActionIdle enables it later.
        if (NavMesh.SamplePosition(gameObject.transform.position, out closestHit2, 500f, NavMesh.AllAreas))
        {
            gameObject.transform.position = closestHit2.position;
            agent.enabled = true;
        }
        // Assigns the shared static manager reference that every other method here reads through
        // CGameManager.manager.
        CGameManager.manager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        isAlarmed = false;
        _roamtimer = roamtimer;

        if (randomSkinOnAwake)
            parameters.type = Random.Range(0, graphicModels.Length - 1);
        // Cached before any damage blink can blank the texture, so this is the value every restore
        // puts back.
        modelTex = graphicModels[parameters.type].GetComponent<Renderer>().material.mainTexture;

        // Swaps the visible variation only when parameters.intVarible01 is a valid index;
        // otherwise the variations keep their scene state.
        if (graphicModelVariations.Count > parameters.intVarible01)
        {
            foreach (GameObject bufg in graphicModelVariations)
            {
                bufg.SetActive(false);
            }

            graphicModelVariations[parameters.intVarible01].SetActive(true);
        }
        agent.speed = moveSpeed;

        buildingLayerMask = LayerMask.GetMask("Building", "Attackable", "PickableItems");



        FMODEventInstance_Zombie_TakeDamage = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_Zombie_TakeDamage);
        FMODEventInstance_Zombie_Roam = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_Zombie_Roam);
        FMODEventInstance_Zombie_Attack = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_Zombie_Attack);

        // Each loot entry gets its own BIItem copied from the item catalogue by itemID, so
        // DropLoot can read worldRepresentationPrefab and name without going back to the
        // catalogue.
        foreach (var item in lootTable)
        {
            var newitem = new BIItem();
            newitem.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(item.itemID));
            item.item = newitem;
        }

    }

    /// <summary>
    /// Chooses the next state from idle: dead and staggered win first, then an existing alarmed
    /// target, then a 30-unit scan, then roaming.
    /// </summary>
    protected override EAIActions ActionIdle()
    {
        if (isDead)
        {
            return EAIActions.death;
        }
        if (isStaggered)
        {
            return EAIActions.stagger;
        }

        // CheckHealth and OnDisable turn the agent off, so idle turns it back on before any path
        // query.
        if (!this.agent.enabled)
            this.agent.enabled = true;
        //фолбек если зомбя не на мэше, перестраиваем его
        if (!agent.isOnNavMesh && Vector3.Distance(transform.position, player.transform.position) < 40)
        {
            Debug.Log("Zombie called UpdateNavigation()");
            CGameManager.manager.world.UpdateNavigation();
            return EAIActions.idle;
        }

        // An alarmed zombie that already has a target chases it directly without rescanning.
        if (isAlarmed && currentTarget)
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);
            currentTargetVec = currentTarget.transform.position;
            // At night speed is multiplied by 1.5, so the default moveSpeed of 2 becomes 3.
            if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
            {
                agent.speed = moveSpeed * 1.5f;
            }
            else
            {
                agent.speed = moveSpeed;
            }
            targetVector = currentTarget.transform.position - this.transform.position;
            targetVector.Normalize();
            // The goal is the target position pulled back along the approach line: a target 10
            // units straight ahead gives a goal 8.5 units ahead.
            agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
            return EAIActions.walk;
        }

        // The roam countdown runs only while roaming is allowed, and only on idle ticks.
        if (canRoam)
            _roamtimer -= aiTickRate;
        if (FindNewTarget(30f))
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);
            currentTargetVec = currentTarget.transform.position;
            if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
            {
                agent.speed = moveSpeed * 1.5f;
            }
            else
            {
                agent.speed = moveSpeed;
            }
            targetVector = currentTarget.transform.position - this.transform.position;
            targetVector.Normalize();
            agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
            return EAIActions.walk;
        }
        else
        {
            // When the countdown has run out, a 20-unit scan with anyTarget may pick a random
            // pickable item or creature.
            if (canRoam && _roamtimer < 0)
            {
                if (FindNewTarget(20f, false, true))
                {
                    agent.isStopped = false;
                    animController.SetBool("IsMoving", true);
                    animController.SetFloat("MoveSpeed", 0.5f);
                    currentTargetVec = currentTarget.transform.position;
                    if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
                    {
                        agent.speed = moveSpeed * 1.5f;
                    }
                    else
                    {
                        agent.speed = moveSpeed;
                    }
                    targetVector = currentTarget.transform.position - this.transform.position;
                    targetVector.Normalize();
                    agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
                    return EAIActions.walk;
                }
                else
                {
                    // The countdown is refilled only when no target was found, so the zombie walks
                    // to a random point at most 8 units along x and z from onEnablePosition, 1
                    // unit up.
                    _roamtimer = roamtimer;
                    agent.isStopped = false;
                    animController.SetBool("IsMoving", true);
                    animController.SetFloat("MoveSpeed", 0.5f);
                    currentTargetVec = onEnablePosition + new Vector3(Random.Range(-8f, 8f), 1, Random.Range(-8f, 8f));
                    if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
                    {
                        agent.speed = moveSpeed * 1.5f;
                    }
                    else
                    {
                        agent.speed = moveSpeed;
                    }
                    targetVector = currentTargetVec - this.transform.position;
                    targetVector.Normalize();
                    agent.SetDestination(currentTargetVec - targetVector * 1.5f);
                    return EAIActions.walk;
                }
            }
        }

        return EAIActions.idle;
    }

    /// <summary>
    /// Runs each walk tick in a fixed order: timers and animation, death/stagger exits, a 20-unit
    /// rescan, attack or eat, target loss, path recovery, stall handling, periodic path rebuild,
    /// blocked-player handling and arrival. An earlier step that returns a state skips all later
    /// ones.
    /// </summary>
    protected override EAIActions ActionWalk()
    {
        rebuildPathTimer -= aiTickRate;
        animController.SetFloat("MoveSpeed", agent.velocity.magnitude);

        if (isDead)
        {
            return EAIActions.death;
        }
        if (isStaggered)
        {
            return EAIActions.stagger;
        }

        // FindNewTarget returns true only when it switched to a different non-null target, so this
        // re-routes only on a change of target.
        if (FindNewTarget(20f))
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);
            currentTargetVec = currentTarget.transform.position;
            if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
            {
                agent.speed = moveSpeed * 1.5f;
            }
            else
            {
                agent.speed = moveSpeed;
            }
            targetVector = currentTarget.transform.position - this.transform.position;
            targetVector.Normalize();
            agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
            return EAIActions.walk;
        }

        if (CanAttackTarget())
        {
            // Objects tagged "PickableItem" are eaten rather than attacked: the zombie faces them
            // and ActionEat takes over.
            if (currentTarget.tag == "PickableItem")
            {
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
                Vector3 rotatePosition = currentTarget.transform.position;
                rotatePosition.y = transform.position.y;
                this.transform.LookAt(rotatePosition);
                animController.SetBool("Eat", true);
                return EAIActions.eat;

            }
            else
            {
                // Stops the agent and faces the target on the flat plane; damage lands later
                // through SendDamage, which rechecks range.
                agent.isStopped = true;
                animController.SetTrigger("Attack");
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
                Vector3 rotatePosition = currentTarget.transform.position;
                rotatePosition.y = transform.position.y;
                this.transform.LookAt(rotatePosition);
                if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
                {
                    // At night walk-state attacks deal 1.5 times attackDamage, e.g. 20 becomes 30.
                    StartCoroutine(SendDamage(attackDamage * 1.5f));
                }
                else
                {
                    StartCoroutine(SendDamage(attackDamage));
                }
                return EAIActions.attack;
            }
        }

        // checkLinecast returns true only when the line is blocked and the target is at least 5
        // units away, so nearby targets are never lost this way.
        if (!neverLooseTarget && looseAfterChecksCount > 0 && currentTarget != null && checkLinecast(transform.position, currentTarget.transform.position))
        {
            _looseAfterChecksCount -= 1;
            if (_looseAfterChecksCount < 0)
            {
                // The despot call is made only if this zombie was counted as spotted, keeping the
                // day-night cycle's counts balanced.
                if (isAlarmed && CGameManager.manager.dayNightCycle)
                {
                    CGameManager.manager.dayNightCycle.EnemyDespotted();
                }
                isAlarmed = false;
                _looseAfterChecksCount = looseAfterChecksCount;
                currentTarget = null;
                if (agent.isActiveAndEnabled)
                {
                    agent.isStopped = true;
                }
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
                return EAIActions.idle;
            }
        }

        // On a broken or partial path, a 5-unit buildings-only scan can switch to a nearby
        // building; that scan only replaces a target that was the player, so other chases fall
        // back to idle.
        if (agent.pathStatus == NavMeshPathStatus.PathInvalid || agent.pathStatus == NavMeshPathStatus.PathPartial || this.agent.enabled == false)
        {
            this.agent.enabled = true;
            if (FindNewTarget(5f, true))
            {
                if (agent.isActiveAndEnabled)
                {
                    agent.isStopped = false;
                }
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", 0.5f);
                if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
                {
                    agent.speed = moveSpeed * 1.5f;
                }
                else
                {
                    agent.speed = moveSpeed;
                }

                if (agent.isActiveAndEnabled)
                {
                    targetVector = currentTarget.transform.position - this.transform.position;
                    targetVector.Normalize();
                    agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
                }
                return EAIActions.walk;
                
            }
            else
            {
                return EAIActions.idle;
            }
        }

        // Below 0.02 speed the agent is treated as stalled: the destination is set straight onto
        // the target, and zeroing the timer makes the periodic rebuild fire on the next tick.
        if (agent.velocity.magnitude > 0.02f)
        {
            animController.SetFloat("MoveSpeed", agent.velocity.magnitude);
            animController.SetBool("IsMoving", true);
        }
        else
        {
            if (currentTarget == null)
            {
                Vector3 rotatePosition = currentTargetVec;
                rotatePosition.y = transform.position.y;
                agent.SetDestination(currentTargetVec);
            }
            else
            {
                Vector3 rotatePosition = currentTarget.transform.position;
                rotatePosition.y = transform.position.y;
                this.transform.LookAt(rotatePosition);
                agent.SetDestination(currentTarget.transform.position);
                rebuildPathTimer = 0;
            }
        }

        // The periodic rebuild uses the same 1.5-unit stand-off as the initial destination, toward
        // the fixed point when there is no target object.
        if (rebuildPathTimer < 0)
        {
            rebuildPathTimer = rebuildPathTime;
            if (currentTarget == null)
            {
                targetVector = currentTargetVec - this.transform.position;
                targetVector.Normalize();
                agent.SetDestination(currentTargetVec - targetVector * 1.5f);
            }
            else
            {
                targetVector = currentTarget.transform.position - this.transform.position;
                targetVector.Normalize();
                agent.SetDestination(currentTarget.transform.position - targetVector*1.5f);
            }
        }

        // When the zombie has reached the player's last position but something on
        // buildingLayerMask lies between them on a complete path, it looks for a building within 5
        // units to attack instead, and otherwise stops.
        if (Vector3.Distance(currentTargetVec, transform.position) < attackDistance && currentTarget == player && CheckCollisionsBetweenPlayer() && agent.pathStatus == NavMeshPathStatus.PathComplete)
        {
            if (FindNewTarget(5f, true))
            {
                if (agent.isActiveAndEnabled)
                {
                    agent.isStopped = false;
                }
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", 0.5f);
                if (CGameManager.manager.dayNightCycle && CGameManager.manager.dayNightCycle.IsNight())
                {
                    agent.speed = moveSpeed * 1.5f;
                }
                else
                {
                    agent.speed = moveSpeed;
                }

                if (agent.isActiveAndEnabled)
                {
                    targetVector = currentTarget.transform.position - this.transform.position;
                    targetVector.Normalize();
                    agent.SetDestination(currentTarget.transform.position - targetVector * 1.5f);
                }
                return EAIActions.walk;
            }
            else
            {
                agent.isStopped = true;
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
                return EAIActions.idle;
            }
        }

        // Arrival: within attackDistance of the destination point, or no remaining path distance,
        // ends the walk in idle.
        if (Vector3.Distance(currentTargetVec, transform.position) < attackDistance || agent.remainingDistance == 0)
        {
            agent.isStopped = true;
            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0f);
            return EAIActions.idle;
        }

        return EAIActions.walk;
    }

    /// <summary>
    /// Holds the attack state until the animator's base layer reaches a state tagged "idle", then
    /// swings again if still in range using attackDamage without the night multiplier; either way
    /// it returns idle.
    /// </summary>
    protected override EAIActions ActionAttack()
    {
        if (isDead)
        {
            return EAIActions.death;
        }
        if (isStaggered)
        {
            return EAIActions.stagger;
        }

        stunStatusObject.SetActive(false);

        if (!animController.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
        {
            return EAIActions.attack;
        }

        if (CanAttackTarget())
        {
            agent.isStopped = true;
            animController.SetTrigger("Attack");
            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0f);
            Vector3 rotatePosition = currentTarget.transform.position;
            rotatePosition.y = transform.position.y;
            this.transform.LookAt(rotatePosition);
            StartCoroutine(SendDamage(attackDamage));
            return EAIActions.idle;
        }
        return EAIActions.idle;
    }

    /// <summary>
    /// Health above zero means the zombie was revived, so it leaves death. Otherwise
    /// ticksToAutoDestroyDone counts down, and setting it to -1 on reaching zero makes the cleanup
    /// run once.
    /// </summary>
    protected override EAIActions ActionDeath()
    {
        if (parameters.health > 0)
        {
            return EAIActions.idle;
        }
        ticksToAutoDestroyDone -= 1;
        if (ticksToAutoDestroyDone == 0)
        {
            ticksToAutoDestroyDone = -1;
            if (parameters.destroyNeeded)
            {
                // Zombies flagged for destruction sink and are destroyed; the rest only hide their
                // models and stay in the scene.
                StartCoroutine(DeathDestroyCoroutine(2f));
            }
            else
            {
                foreach (GameObject item in graphicModels)
                {
                    item.SetActive(false);
                }
            }
        }
        return EAIActions.death;
    }

    /// <summary>
    /// Moves the body down by Time.deltaTime for 200 frames, about 3.3 units at 60 frames per
    /// second, waits timer seconds and then destroys the object.
    /// </summary>
    IEnumerator DeathDestroyCoroutine(float timer)
    {
        int move = 0;
        while (move < 200)
        {
            yield return new WaitForEndOfFrame();
            transform.position += Vector3.down * Time.deltaTime;
            move += 1;
        }
        yield return new WaitForSeconds(timer);

        Destroy(gameObject);
    }

    IEnumerator StaggerDelay(float delay)
    {
        staggerDisabled = true;
        yield return new WaitForSeconds(delay);
        staggerDisabled = false;
    }

    /// <summary>
    /// Counts actionTimer down by aiTickRate and returns to idle once it goes negative, hiding the
    /// stun icon.
    /// </summary>
    protected override EAIActions ActionStagger()
    {
        if (actionTimer < 0)
        {
            isStaggered = false;
            stunStatusObject.SetActive(false);
            return EAIActions.idle;
        }
        actionTimer -= aiTickRate;
        return EAIActions.stagger;
    }

    protected override EAIActions ActionEat()
    {
        // Advances by deltaTime times 100 per eat tick: with deltaTime 0.02 each tick adds 2, so
        // with eatTime 2 eating ends on the second tick.
        eatTimer += Time.deltaTime*100;
        if (eatTimer > eatTime)
        {
            eatTimer = 0;
            animController.SetBool("Eat", false);
            // Clearing the target and putting the destination at the zombie's own position stops
            // later walk ticks from heading back to the eaten item.
            currentTarget = null;
            currentTargetVec = transform.position;
            return EAIActions.idle;
        }
        return EAIActions.eat;
    }

    /// <summary>
    /// A target whose CWorldObjectBase has no health left is dropped here, so callers see both a
    /// false result and a cleared target.
    /// </summary>
    private bool CanAttackTarget()
    {
        if (currentTarget == null)
        {
            return false;
        }

        var target = currentTarget.GetComponent<CWorldObjectBase>();
        if (target && target.parameters.health <= 0)
        {
            currentTarget = null;
            return false;
        }
        return (!CheckCollisionsBetweenTarget()) && Vector3.Distance(currentTarget.transform.position, this.transform.position) < attackDistance;
    }

    public bool CheckCollisionsBetweenTarget()
    {
        RaycastHit hit;

        return (buildingLayerMask != (buildingLayerMask | 1 << currentTarget.layer)) && (Physics.Linecast(currentTarget.transform.position + Vector3.up * 1f, transform.position + Vector3.up * 1f, out hit, targetBuildingsMask, QueryTriggerInteraction.Ignore));
    }

    public bool CheckCollisionsBetweenPlayer()
    {
        RaycastHit hit;

        // True only when some target is set and the raised line from the player to the zombie hits
        // buildingLayerMask; with no target it reports the player as unblocked.
        return (currentTarget) && (Physics.Linecast(player.transform.position + Vector3.up * 1f, transform.position + Vector3.up * 1f, out hit, buildingLayerMask, QueryTriggerInteraction.Ignore));
    }

    /// <summary>
    /// Returns true only when currentTarget ends up as a different non-null object than on entry
    /// (bufferTargetPosition). onlyBuildings limits the scan to buildable items; anyTarget adds a
    /// random pick among pickable items and creatures. Player detection thresholds are doubled by
    /// soundDawn during the day: noise over 6, 10 and 40 by day against 3, 5 and 20 at night.
    /// </summary>
    private bool FindNewTarget(float range, bool onlyBuildings = false, bool anyTarget = false)
    {
        GameObject bufferTargetPosition = currentTarget;
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, range, buildingLayerMask);
        float closestGeerDistance = 0f;
        int soundDawn = 1;
        if (CGameManager.manager.dayNightCycle && !CGameManager.manager.dayNightCycle.IsNight())
            soundDawn = 2;
        float closestBuildingDistance = 9999f;

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (!onlyBuildings && hitColliders[i].tag == "Player")
            {
                // Seeing the player zeroes the building distance, so later buildings in the same
                // scan are chosen only when currentTarget is null.
                closestBuildingDistance = 0f;
                // An alarmed zombie, or a player closer than their noise level, is targeted when
                // the line is clear; if the player was already the target the loop moves on.
                if (isAlarmed || DistanceToPlayer() < playerInteraction.noiseLevel)
                {
                    if (!CheckCollisionsBetweenPlayer())
                    {
                        if (!isAlarmed && CGameManager.manager.dayNightCycle)
                        {
                            CGameManager.manager.dayNightCycle.EnemySpotted();
                        }

                        isAlarmed = true;
                        currentTarget = hitColliders[i].gameObject;
                        FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Zombie_Roam.start();
                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position,TypeOfSound.Zombie_Roam);
                        if (bufferTargetPosition != currentTarget)
                        {
                            return true;
                        }
                        continue;
                    }
                }
                // A slow player (moveSpeedCurrent at most 5) is noticed in the narrow cone at
                // lower noise; the wide cone needs more noise, very loud noise needs no sight, and
                // closer than 1.5 units always counts.
                if (!CheckCollisionsBetweenPlayer() && playerInteraction.noiseLevel > 3*soundDawn && playerInteraction.moveSpeedCurrent<=5 && CheckIfObjectIsInViewCone(false, hitColliders[i].gameObject))
                {
                    if (!isAlarmed && CGameManager.manager.dayNightCycle)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }

                    isAlarmed = true;
                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Zombie_Roam.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
                else if (!CheckCollisionsBetweenPlayer() && playerInteraction.noiseLevel > 5*soundDawn && CheckIfObjectIsInViewCone(true, hitColliders[i].gameObject))
                {
                    if (!isAlarmed && CGameManager.manager.dayNightCycle)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }

                    isAlarmed = true;
                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Zombie_Roam.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
                else if (playerInteraction.noiseLevel > 20*soundDawn)
                {
                    if (!isAlarmed && CGameManager.manager.dayNightCycle)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }

                    isAlarmed = true;
                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Zombie_Roam.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
                else if (DistanceToPlayer() < 1.5f)
                {
                    if (!isAlarmed && CGameManager.manager.dayNightCycle)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }

                    isAlarmed = true;
                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Zombie_Roam.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
            }
            else if ((onlyBuildings && hitColliders[i].tag == "BuildableItem") || (CheckCollisionsBetweenPlayer() && isAlarmed && hitColliders[i].tag == "BuildableItem"))
            {
                if (currentTarget == null || closestBuildingDistance > Vector3.Distance(transform.position, hitColliders[i].transform.position))
                {
                    closestBuildingDistance = Vector3.Distance(transform.position, hitColliders[i].transform.position);
                    var bufWOB = hitColliders[i].GetComponent<CWorldObjectBase>();
                    if (bufWOB && bufWOB.parameters.health > 0)
                    {
                        if (closestGeerDistance == 0 || Vector3.Distance(hitColliders[i].transform.position, transform.position) < closestGeerDistance)
                        {
                            if (bufferTargetPosition == player)
                            {
                                currentTarget = hitColliders[i].gameObject;
                                closestGeerDistance = Vector3.Distance(hitColliders[i].transform.position, transform.position);
                            }
                        }
                    }
                }
            }
            else if (hitColliders[i].tag == "NPC")
            {
                // Living NPCs in the wide cone, or any living NPC once alarmed, become the target
                // without returning early, so a later collider in the array can override them;
                // this branch does not change isAlarmed.
                if (isAlarmed || CheckIfObjectIsInViewCone(true, hitColliders[i].gameObject))
                {
                    CAIBase bufferAIBase = hitColliders[i].GetComponent<CAIBase>();
                    if (bufferAIBase && bufferAIBase.parameters.health > 0)
                    {
                        currentTarget = hitColliders[i].gameObject;
                        _looseAfterChecksCount = looseAfterChecksCount;
                        FMODEventInstance_Zombie_Roam.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Zombie_Roam.start();
                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                };
            }
        }

        if (currentTarget != null && bufferTargetPosition != currentTarget)
        {
            return true;
        }

        if (anyTarget)
        {
            for (int i = 0; i < hitColliders.Length; i++)
            {
                // Each pickable item or creature has a 1 in 5 chance per roll, since the integer
                // range 0 to 5 excludes 5.
                if (!onlyBuildings && Random.Range(0, 5) == 0 && hitColliders[i].tag == "PickableItem")
                {
                    currentTarget = hitColliders[i].gameObject;
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
                else if (!onlyBuildings && Random.Range(0, 5) == 0 && hitColliders[i].tag == "Creature")
                {
                    currentTarget = hitColliders[i].gameObject;
                    if (bufferTargetPosition != currentTarget)
                    {
                        return true;
                    }
                }
            }
        }

        // Requires the target to be active in the hierarchy and different from the previous one.
        return currentTarget != null && currentTarget.activeInHierarchy && (bufferTargetPosition != currentTarget);
    }

    /// <summary>
    /// Compares the cross products of edge a→b with a→p1 and a→p2; a non-negative dot product means
    /// both points lie on the same side, and points on the edge count as inside.
    /// </summary>
    bool TriangleSameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b)
    {
        Vector3 crossVectorP1 = Vector3.Cross(b - a, p1 - a);
        Vector3 crossVectorP2 = Vector3.Cross(b - a, p2 - a);
        return Vector3.Dot(crossVectorP1, crossVectorP2) >= 0;
    }

    /// <summary>
    /// A point is inside when it is on the same side of each edge as the opposite corner.
    /// </summary>
    bool PointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
    {
        return
            TriangleSameSide(p, a, b, c) &&
            TriangleSameSide(p, b, a, c) &&
            TriangleSameSide(p, c, a, b);
    }

    float DistanceToPlayer()
    {
        return Vector3.Distance(transform.position, player.transform.position);
    }

    /// <summary>
    /// The triangle has its apex at the zombie and far corners viewDistance ahead, offset both ways
    /// by the rotated cone vector; for example viewDistance 12 and a cone vector of 6 sideways give
    /// corners 12 ahead and 6 to each side.
    /// </summary>
    bool CheckIfObjectIsInViewCone(bool isWide, GameObject obj)
    {
        if (isWide)
        {
            if (PointInTriangle(obj.transform.position, transform.position, (transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeWide)), (transform.position + transform.forward * viewDistance - (transform.rotation * ViewConeWide))))
            {
                return true;
            }
        }
        else
        {
            if (PointInTriangle(obj.transform.position, transform.position, (transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeSmall)), (transform.position + transform.forward * viewDistance - (transform.rotation * ViewConeSmall))))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws the line to the current target (while alive) and the sides of both view triangles in
    /// the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (currentTarget && parameters.health > 0)
        {
            Debug.DrawLine(transform.position + Vector3.up * 1f, (currentTarget.transform.position + Vector3.up * 1f), Color.green);
        }
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeSmall));
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - (transform.rotation * ViewConeSmall));
        Debug.DrawLine(transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeSmall), transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeSmall));

        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeWide));
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - (transform.rotation * ViewConeWide));
        Debug.DrawLine(transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeWide), transform.position + transform.forward * viewDistance + (transform.rotation * ViewConeWide));
    }

    /// <summary>
    /// After a 0.5-second wind-up the attack sound plays, and after 0.2 more seconds damage is sent
    /// only if the target still exists, is within attackDistance, and this zombie is alive and not
    /// staggered.
    /// </summary>
    IEnumerator SendDamage(float damage)
    {
        yield return new WaitForSeconds(0.5f);
        FMODEventInstance_Zombie_Attack.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
        FMODEventInstance_Zombie_Attack.start();
        PointSoundManager.Instance.PlaySoundAtPoint(transform.position,Game.GlobalComponent.TypeOfSound.Zombie_attack);
        yield return new WaitForSeconds(0.2f);
        if (currentTarget != null && !isStaggered && Vector3.Distance(currentTarget.transform.position, transform.position) < attackDistance && parameters.health > 0)
        {
            currentTarget.SendMessage("TakeDamage", new CDamage(damage, gameObject));
        }
    }

    /// <summary>
    /// Returns false under 5 units. dir points from the target back toward the zombie, so the
    /// segment is trimmed 1.5 units at each end: a 10-unit gap is tested over 7 units against
    /// collideMask.
    /// </summary>
    bool checkLinecast(Vector3 from, Vector3 to)
    {
        if (Vector3.Distance(from, to) < 5)
        {
            return false;
        }
        //the direction vector
        Vector3 dir = from - to;
        // normalise it
        dir.Normalize();
        Debug.DrawLine(from - dir * 1.5f, to + dir * 1.5f, Color.red);
        RaycastHit hit;
        //linecast with a little padding
        if (Physics.Linecast(from - dir * 1.5f, to + dir * 1.5f, out hit, collideMask, QueryTriggerInteraction.Ignore))
        {
            Debug.Log(hit.collider.name);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void DropLoot()
    {
        // Each entry rolls on its own, with dropChance read as a percentage: 25 gives a 25% drop.
        foreach (var item in lootTable)
        {
            if (Random.Range(0f, 100f) < item.dropChance)
            {
                var newObj = Instantiate(item.item.worldRepresentationPrefab);
                // A random flat direction scaled to 1.5 units places the drop beside the body and
                // 1.5 units up; if both random components are zero, Normalize leaves a zero vector
                // and the item appears straight above.
                var randomizer = new Vector3(Random.Range(-0.5f, 0.5f), 0f, Random.Range(-0.5f, 0.5f));
                randomizer.Normalize();
                newObj.transform.position = transform.position + randomizer * 1.5f + Vector3.up * 1.5f;
                Debug.Log("Drop: " + item.item.name);
            }
        }
    }

    /// <summary>
    /// Ignores hits once dead. Otherwise it plays the hurt sound, subtracts health, updates the
    /// health bar for player hits, shows the floating number, retargets toward a player or NPC
    /// attacker, blinks the texture, and then either staggers and alerts neighbours or handles
    /// death.
    /// </summary>
    public void TakeDamage(CDamage damage)
    {
        if (isDead)
        {
            return;
        }
        if (FMODEventInstance_Zombie_TakeDamage.isValid())
        {
            FMODEventInstance_Zombie_TakeDamage.start();
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position,TypeOfSound.Zombie_TakeDamage);
        }
        parameters.health -= damage.damage;
        if (damage.sender && damage.sender == player && CGameManager.manager.enemyHealthBarShower)
        {
            CGameManager.manager.enemyHealthBarShower.ShowEnemy(enemyName, parameters.health, defaultHealth);
        }
        // A failure while creating floating text is swallowed so the rest of the damage handling
        // still runs.
        try
        {
            FloatingTextController.CreateFloatingText("- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп"), transform, floatingTextShift, floatingTextColorHealth);
        }
        catch (System.Exception)
        {

        }

        if (damage.sender)
        {
            if (damage.sender == player || damage.sender.tag == "NPC")
            {
                currentTarget = damage.sender;
                currentTargetVec = damage.sender.transform.position;
                if (!isAlarmed && CGameManager.manager.dayNightCycle)
                {
                    CGameManager.manager.dayNightCycle.EnemySpotted();
                }

                isAlarmed = true;
            }
        }

        StartCoroutine(DamageColorBlink());
        if (CheckHealth())
        {
            if (damage.damage >= aiStaggerStartsAt && !staggerDisabled)
            {
                this.animController.SetTrigger("Stagger");
                // Stagger length grows with the hit: 70 damage gives 1.0, counted down by
                // ActionStagger in aiTickRate steps.
                this.actionTimer = damage.damage / 70f;
                this.agent.isStopped = true;
                this.isStaggered = true;
                this.stunStatusObject.SetActive(true);
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
                StartCoroutine(StaggerDelay(3f));

                if (FMODEventInstance_Zombie_TakeDamage.isValid())
                {
                    FMODEventInstance_Zombie_TakeDamage.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Zombie_TakeDamage.start();
                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_TakeDamage);
                }

                if (damage.damage >= aiBloodStartsAt && bloodParticleSystem)
                {
                    bloodParticleSystem.Play();
                }
            }
            // Called on every surviving hit, so each hit re-alarms everything within twice
            // viewDistance.
            AlertEveryoneAround();

        }
        else
        {
            if (damage.sender == player && AppMetricaReporter.Instance)
            {
                AppMetricaReporter.Instance.ZombieKilled();
            }

            if (isAlarmed && CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemyDespotted();
            }
            // CheckHealth has already set isDead, so the early return above keeps loot from
            // dropping twice.
            parameters.destroyNeeded = true;
            DropLoot();
        }
    }
    /// <summary>
    /// Marks every CAIBase in range as alarmed, NPCs included, but only counts a spotted enemy for
    /// non-NPCs that were not already alarmed.
    /// </summary>
    public void AlertEveryoneAround()
    {
        Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, viewDistance * 2, buildingLayerMask);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            CAIBase bufferAIBase = hitColliders[i].gameObject.GetComponent<CAIBase>();
            if (bufferAIBase && !bufferAIBase.CompareTag("NPC") && (!bufferAIBase.isAlarmed) && CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemySpotted();
            }
            if (bufferAIBase)
            {
                bufferAIBase.isAlarmed = true;
            }
        }
    }

    /// <summary>
    /// On zero or less health it switches the zombie to death, disables its collider and agent and
    /// returns false; otherwise it returns true. TakeDamage and EnableDelay both rely on this.
    /// </summary>
    bool CheckHealth()
    {
        if (parameters.health <= 0)
        {
            stunStatusObject.SetActive(false);
            parameters.destroyNeeded = true;
            isDead = true;
            currentAction = EAIActions.death;
            animController.SetTrigger("Death");
            if (collisionObject)
            {
                collisionObject.enabled = false;
            }
            this.agent.enabled = false;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only player objects are accepted; roaming is turned off so the zombie keeps chasing instead
    /// of wandering.
    /// </summary>
    public void ForceTarget(GameObject obj)
    {
        if (obj.tag == "Player")
        {
            canRoam = false;
            if (!isAlarmed && CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemySpotted();
            }

            isAlarmed = true;
            isAlarmedAgainstPlayer = true;
            currentTarget = obj;
            currentTargetVec = obj.transform.position;
        }
    }

    void OnDestroy()
    {
        // Dead zombies already despotted in TakeDamage, so only a living alarmed one despots here.
        if (isAlarmed && parameters.health > 0)
        {
            if (CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemyDespotted();
            }
        }
    }

    /// <summary>
    /// Clears the alarm with a matching despot so a re-enabled zombie starts calm unless
    /// parameters.armed is set.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        this.agent.enabled = false;
        if (isAlarmed && parameters.health > 0)
        {
            if (CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemyDespotted();
            }
        }
        isAlarmed = false;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Syncs isDead with the stored health so a zombie enabled with no health goes straight to
        // the death state.
        if (parameters.health > 0)
        {
            if (collisionObject)
            {
                collisionObject.enabled = true;
            }
            isDead = false;
        }
        else
        {
            isDead = true;
            currentAction = EAIActions.death;
        }

        NavMeshHit closestHit;
        //поиск ближайшей области на нав-мэше, и установка в неё
        if (NavMesh.SamplePosition(gameObject.transform.position, out closestHit, 500f, NavMesh.AllAreas))
        {
            gameObject.transform.position = closestHit.position;
        }
        else if (NavMesh.SamplePosition(gameObject.transform.position, out closestHit, 500f, NavMesh.AllAreas))
        {
            gameObject.transform.position = closestHit.position;
        }
        this.agent.enabled = true;

        //рандомный скин
        if (randomSkinOnAwake)
            parameters.intVarible01 = Random.Range(0, graphicModelVariations.Count - 1);

        if (graphicModelVariations.Count > parameters.intVarible01)
        {
            foreach (GameObject bufg in graphicModelVariations)
            {
                bufg.SetActive(false);
            }

            graphicModelVariations[parameters.intVarible01].SetActive(true);
        }

        stunStatusObject.SetActive(false);
        // Restores the cached texture in case the object was disabled during a damage blink.
        graphicModels[parameters.type].GetComponent<Renderer>().material.mainTexture = modelTex;
        // Two seconds after enabling, EnableDelay reruns CheckHealth and re-enables the collider
        // and agent if the zombie is alive.
        StartCoroutine(EnableDelay(2f));
        onEnablePosition = transform.position;
        // A random start in [0, roamtimer] keeps zombies enabled together from roaming in step.
        _roamtimer = Random.Range(0f, roamtimer);

        // Armed zombies come back already alarmed, counting as spotted.
        if (parameters.armed)
        {
            if (!isAlarmed && CGameManager.manager.dayNightCycle)
            {
                CGameManager.manager.dayNightCycle.EnemySpotted();
            }
            isAlarmed = true;
        }
    }

    IEnumerator DamageColorBlink()
    {
        // Blanks the main texture for 0.1 seconds as a hit flash, then puts back modelTex.
        this.graphicModels[parameters.type].GetComponent<Renderer>().material.mainTexture = null;
        yield return new WaitForSeconds(0.1f);
        this.graphicModels[parameters.type].GetComponent<Renderer>().material.mainTexture = modelTex;
    }

    IEnumerator EnableDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (CheckHealth())
        {
            isDead = false;
            if (collisionObject)
            {
                collisionObject.enabled = true;
            }
            agent.enabled = true;
        }
    }
}
