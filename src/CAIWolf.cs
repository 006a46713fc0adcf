/*
 * Runs a wolf enemy as a tick-driven state machine on top of CAIBase. Each Action method handles
 * one EAIActions state and returns the next state. The methods share one target, either
 * currentTarget as an object or currentTargetVec as a point, along with the isAlarmed, isDead and
 * isStaggered flags. FindNewTarget picks what to chase and the ActionWalk steering moves the wolf
 * toward it. Attacks pass through the SendDamage coroutine, and incoming hits pass through
 * TakeDamage, which can stagger or kill the wolf. Alarm changes are reported to the day/night
 * cycle as EnemySpotted and EnemyDespotted, paired with the isAlarmed flag, and night raises both
 * speed and detection sensitivity.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using Game.GlobalComponent;
using System;

public class CAIWolf : CAIBase
{
    [Header("Связь параметров в объекте синхронизации CWorldObjectBaseParameters и параметров CAISimple")]
    [Header("parameters.health - жизни AI(aiHealth применяется только для скейла хелсбара)")]
    [Header("parameters.type - тип модельки из набора graphicModels")]



    public GameObject[] graphicModels;

    /// <summary>
    /// Melee reach. CanAttackTarget and SendDamage compare the centre-to-centre distance to the
    /// target against this value, and ActionWalk uses it as the arrival radius around
    /// currentTargetVec.
    /// </summary>
    public float attackDistance = 1f;
    /// <summary>
    /// Base damage per bite. SendDamage receives 1.5 times this value when the attack starts from
    /// ActionWalk at night, but the full value from ActionAttack at any time of day.
    /// </summary>
    public float attackDamage = 20f;
    public float moveSpeed = 2f;
    /// <summary>
    /// Grows in ActionEat by Time.deltaTime * 100 on each call and is compared with eatTime. It
    /// resets to zero when eating finishes.
    /// </summary>
    private float eatTimer = 0f;
    public float eatTime = 2;
    /// <summary>
    /// Counts down by aiTickRate in ActionWalk. When it drops below zero, the destination is
    /// reissued and the timer reloads from rebuildPathTime.
    /// </summary>
    private float rebuildPathTimer = 0f;
    public float rebuildPathTime = 2f;

    /// <summary>
    /// Length of both view-cone triangles, measured along the wolf's forward axis.
    /// AlertEveryoneAround also doubles it to get its alert radius.
    /// </summary>
    public float viewDistance = 12f;

    /// <summary>
    /// How many obstructed line-of-sight checks are tolerated before a chase is dropped. Zero or
    /// less turns the drop check off. The private copy below is the live countdown.
    /// </summary>
    public int looseAfterChecksCount = 10;
    private int _looseAfterChecksCount = 10;

    public Collider collisionObject;
    /// <summary>
    /// Layers that checkLinecast tests, to decide whether the chased target has been hidden from
    /// the wolf.
    /// </summary>
    public LayerMask collideMask;
    /// <summary>
    /// Layers that CheckCollisionsBetweenTarget treats as blocking a bite between the wolf and a
    /// non-building target.
    /// </summary>
    public LayerMask targetBuildingsMask;

    public List<GameObject> graphicModelVariations;

    /// <summary>
    /// Point the wolf is walking toward. It is set from the target's position when a target is
    /// acquired, to a random roam point, or to the wolf's own position after eating, and ActionWalk
    /// tests arrival against it.
    /// </summary>
    private Vector3 currentTargetVec;
    private GameObject currentTarget;

    private bool isDead = false;
    private bool isStaggered = false;

    /// <summary>
    /// Sideways offsets, in local space, for the far corners of the narrow and wide view triangles.
    /// They are rotated by the wolf's rotation and added to a point viewDistance ahead of it.
    /// </summary>
    public Vector3 ViewConeSmall;
    public Vector3 ViewConeWide;

    public List<CAILootTable> lootTable;

    public bool randomSkinOnAwake;
    public bool canRoam;
    public float roamtimer;
    private float _roamtimer;
    /// <summary>
    /// When true, ActionWalk skips the obstructed-sight countdown, so the wolf only drops a chase
    /// through path or arrival logic.
    /// </summary>
    public bool neverLooseTarget;

    /// <summary>
    /// A single hit must deal at least this much damage to play the blood particles.
    /// aiStaggerStartsAt is the matching threshold for a stagger.
    /// </summary>
    public float aiBloodStartsAt = 10;
    public float aiStaggerStartsAt = 10;

    private Vector3 floatingTextShift = new Vector3(0f, 3f, 0f);

    /// <summary>
    /// Remaining stagger time. TakeDamage sets it to damage / 70, and ActionStagger counts it down
    /// by aiTickRate.
    /// </summary>
    private float actionTimer = 0;
    public ParticleSystem bloodParticleSystem;
    public Color floatingTextColorHealth;

    /// <summary>
    /// Unmodified texture of the selected skin, captured in InitAwake. DamageColorBlink and
    /// OnEnable restore it after the texture has been cleared.
    /// </summary>
    private Texture modelTex;
    /// <summary>
    /// Anchor for roaming. Random wander points are chosen within 8 units of it on X and Z. It is
    /// refreshed on each enable.
    /// </summary>
    private Vector3 onEnablePosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Scratch unit vector from the wolf to its goal. Subtracting 2.5 times this vector from the
    /// goal makes the agent stop 2.5 units short.
    /// </summary>
    private Vector3 targetVector;

    [FMODUnity.EventRef]
    public string FMODEvent_Wolf_TakeDamage;
    private FMOD.Studio.EventInstance FMODEventInstance_Wolf_TakeDamage;

    [FMODUnity.EventRef]
    public string FMODEvent_Wolf_Roam;
    private FMOD.Studio.EventInstance FMODEventInstance_Wolf_Roam;

    [FMODUnity.EventRef]
    public string FMODEvent_Wolf_Attack;
    private FMOD.Studio.EventInstance FMODEventInstance_Wolf_Attack;

    public GameObject stunStatusObject;

    /// <summary>
    /// Combined mask for the Building, Attackable and PickableItems layers, filled in InitAwake. It
    /// filters the OverlapSphere searches and the player-obstruction linecast.
    /// </summary>
    private int buildingLayerMask= 0;

    /// <summary>
    /// Snaps the wolf onto the nearest NavMesh point within 500 units and enables the agent only if
    /// one is found. It then caches the game manager and the current skin's texture, resets the
    /// alarm and roam state, creates the three FMOD sound instances, and copies each loot entry's
    /// item from the objects collection by ID, so DropLoot can later spawn
    /// worldRepresentationPrefab from those copies.
    /// </summary>
    protected override void InitAwake()
    {
        base.InitAwake();

        onEnablePosition = transform.position;
        if (NavMesh.SamplePosition(gameObject.transform.position, out var hit, 500f, NavMesh.AllAreas))
        {
            gameObject.transform.position = hit.position;
            agent.enabled = true;
        }

        CGameManager.manager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();

        // Reads the skin at the index stored in parameters.intVarible01 at this moment. If
        // OnEnable later picks a different random skin, that skin is still given this cached
        // texture.
        modelTex = graphicModelVariations[parameters.intVarible01].GetComponent<Renderer>().material.mainTexture;
        isAlarmed = false;
        _roamtimer = roamtimer;
        agent.speed = moveSpeed;

        buildingLayerMask = LayerMask.GetMask("Building", "Attackable", "PickableItems");

        FMODEventInstance_Wolf_TakeDamage = RuntimeManager.CreateInstance(FMODEvent_Wolf_TakeDamage);
        FMODEventInstance_Wolf_Roam = RuntimeManager.CreateInstance(FMODEvent_Wolf_Roam);
        FMODEventInstance_Wolf_Attack = RuntimeManager.CreateInstance(FMODEvent_Wolf_Attack);

        foreach (var lt in lootTable)
        {
            BIItem _itm = new BIItem();
            _itm.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(lt.itemID));
            lt.item = _itm;
        }

    }

    /// <summary>
    /// Idle state. Death and stagger take priority, then the agent is kept enabled, and nothing
    /// else happens until it is on the NavMesh. The wolf first searches 30 units for a target. If
    /// none is found and roaming is allowed and its timer has expired, it searches 20 units
    /// allowing random pickups and creatures. Failing that, it reloads the roam timer and walks to
    /// a random point near onEnablePosition.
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

        if (!agent.enabled)
        {
            agent.enabled = true;
        }

        if (!agent.isOnNavMesh)
        {
            return EAIActions.idle;
        }

        // The roam timer only runs while roaming is allowed. ForceTarget turns roaming off, which
        // freezes it.
        if (canRoam) {
            _roamtimer -= aiTickRate;
        }

        // FindNewTarget also returns true when an earlier currentTarget is still active, so a wolf
        // that has fallen back to idle resumes the same chase here.
        if (FindNewTarget(30f))
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);

            currentTargetVec = currentTarget.transform.position;
            if (CGameManager.manager.dayNightCycle.IsNight())
            {
                agent.speed = moveSpeed * 1.5f;
            }
            else
            {
                agent.speed = moveSpeed;
            }
            targetVector = (currentTarget.transform.position - this.transform.position);
            targetVector.Normalize();
            // Aims 2.5 units short of the target along the line of approach. Example: wolf at the
            // origin, target at (10,0,0), direction (1,0,0), destination (7.5,0,0).
            agent.SetDestination(currentTarget.transform.position - targetVector * 2.5f);

            return EAIActions.walk;
        }
        else
        {
            if (canRoam)
            {
                if (_roamtimer < 0)
                {
                    if (FindNewTarget(20f, false, true))
                    {
                        agent.isStopped = false;
                        animController.SetBool("IsMoving", true);
                        animController.SetFloat("MoveSpeed", 0.5f);

                        currentTargetVec = currentTarget.transform.position;
                        if (CGameManager.manager.dayNightCycle.IsNight())
                        {
                            agent.speed = moveSpeed * 1.5f;
                        }
                        else
                        {
                            agent.speed = moveSpeed;
                        }
                        targetVector = (currentTarget.transform.position - this.transform.position);
                        targetVector.Normalize();
                        agent.SetDestination(currentTarget.transform.position - targetVector * 2.5f);

                        return EAIActions.walk;
                    }
                    else
                    {
                        // The roam timer reloads only on this fallback path. A roam search that
                        // does find a target leaves it expired, so the search repeats on each idle
                        // tick.
                        _roamtimer = roamtimer;
                        if (!isAlarmed) {
                            FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                            FMODEventInstance_Wolf_Roam.start();

                            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                        }
                        agent.isStopped = false;
                        animController.SetBool("IsMoving", true);
                        animController.SetFloat("MoveSpeed", 0.5f);

                        // Picks a random point up to 8 units from the anchor on X and Z, raised 1
                        // unit. The y change is left to SetDestination.
                        currentTargetVec = onEnablePosition + new Vector3(UnityEngine.Random.Range(-8f, 8f), 1f, UnityEngine.Random.Range(-8f, 8f));
                        if (CGameManager.manager.dayNightCycle.IsNight())
                        {
                            agent.speed = moveSpeed * 1.5f;
                        }
                        else
                        {
                            agent.speed = moveSpeed;
                        }
                        targetVector = (currentTargetVec - this.transform.position);
                        targetVector.Normalize();
                        agent.SetDestination(currentTargetVec - targetVector * 2.5f);
                        return EAIActions.walk;
                    }
                }
                else return EAIActions.idle;
            }
            else return EAIActions.idle;
        }
    }

    /// <summary>
    /// Walk state, which chases currentTarget or currentTargetVec. The order of checks is: death
    /// and stagger; attack or start eating if in reach; give up after repeated obstructed sight;
    /// retarget nearby buildings if the path is invalid or partial; re-steer when stalled and on
    /// the rebuild timer; switch to buildings when a building blocks a nearby player; finally stop
    /// on arrival.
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

        // A target in reach starts either eating, for objects tagged PickableItem, or a bite. The
        // bite runs as a delayed SendDamage coroutine while the state becomes attack.
        if ((CanAttackTarget()))
        {
            if (currentTarget.tag == "PickableItem")
            {
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);

                Vector3 tmp = currentTarget.transform.position;
                tmp.y = this.transform.position.y;
                // Turns the wolf only around the vertical axis by flattening the look point to the
                // wolf's own height.
                this.transform.LookAt(tmp);

                animController.SetBool("Eat", true);
                return EAIActions.eat;
            }

            agent.isStopped = true;
            animController.SetTrigger("Attack");
            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0f);

            Vector3 tmp2 = currentTarget.transform.position;
            tmp2.y = this.transform.position.y;
            this.transform.LookAt(tmp2);
            if (CGameManager.manager.dayNightCycle.IsNight())
            {
                StartCoroutine(SendDamage(attackDamage * 1.5f));
            }
            else
            {
                StartCoroutine(SendDamage(attackDamage));
            }
            
            return EAIActions.attack;
        }

        if (!(neverLooseTarget))
        {
            // checkLinecast returns true when the view is blocked. Each blocked check uses up one
            // allowance. Example: with a count of 10, the chase is dropped on the 11th blocked
            // check, because the counter must go below zero.
            if ((looseAfterChecksCount > 0) && (currentTarget != null) && checkLinecast(this.transform.position, currentTarget.transform.position))
            {
                _looseAfterChecksCount--;
                if (_looseAfterChecksCount < 0)
                {
                    if (isAlarmed)
                    {
                        // Only an alarmed wolf reports EnemyDespotted, which keeps the spotted and
                        // despotted calls paired.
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
        }

        // If the path cannot reach the goal, or the agent was disabled, the agent is re-enabled
        // and the wolf looks for a BuildableItem within 5 units to attack. It goes idle if the
        // search returns false.
        if (agent.pathStatus == NavMeshPathStatus.PathInvalid || agent.pathStatus == NavMeshPathStatus.PathPartial || !agent.enabled)
        {
            agent.enabled = true;
            if (FindNewTarget(5f, true))
            {
                if (agent.isActiveAndEnabled)
                {
                    agent.isStopped = false;
                }
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", 0.5f);
                if (CGameManager.manager.dayNightCycle.IsNight())
                {
                    agent.speed = moveSpeed * 1.5f;
                }
                else
                {
                    agent.speed = moveSpeed;
                }
                if (agent.isActiveAndEnabled)
                {
                    targetVector = (currentTarget.transform.position - this.transform.position);
                    targetVector.Normalize();
                    agent.SetDestination(currentTarget.transform.position - targetVector * 2.5f);
                }
                return EAIActions.walk;
            }
            else
            {
                return EAIActions.idle;
            }
        }
        else
        {
            // Speed of 0.02 or less counts as stalled, so the destination is reissued. For an
            // object target, the goal is flattened to the wolf's height and offset 2.5 units
            // short, and the rebuild timer is zeroed so that the block below also fires on the
            // next tick.
            if (agent.velocity.magnitude > 0.02f)
            {
                animController.SetFloat("MoveSpeed", agent.velocity.magnitude);
                animController.SetBool("IsMoving", true);
            }
            else
            {
                if (currentTarget == null)
                {
                    Vector3 tmp = currentTargetVec;
                    tmp.y = this.transform.position.y;
                    agent.SetDestination(currentTargetVec);
                }
                else
                {
                    Vector3 tmp = currentTarget.transform.position;
                    tmp.y = this.transform.position.y;
                    targetVector = (tmp - this.transform.position);
                    targetVector.Normalize();
                    agent.SetDestination(tmp - targetVector * 2.5f);
                    rebuildPathTimer = 0f;
                }
            }

            if (rebuildPathTimer < 0f) {
                rebuildPathTimer = rebuildPathTime;
                if (currentTarget == null)
                {
                    agent.SetDestination(currentTargetVec);
                }
                else
                {
                    targetVector = (currentTarget.transform.position - this.transform.position);
                    targetVector.Normalize();
                    agent.SetDestination(currentTarget.transform.position - targetVector * 2.5f);
                }
            }

            // Close to the chase point, with the player as target and a building-layer collider
            // between them: the wolf turns on buildings within 5 units, or stops if the search
            // returns false.
            if ((Vector3.Distance(currentTargetVec, this.transform.position) < attackDistance && currentTarget == player) && CheckCollisionsBetweenPlayer())
            {

                if (FindNewTarget(5f, true))
                {
                    if (agent.isActiveAndEnabled) 
                    { 
                        agent.isStopped = false;
                    }
                    animController.SetBool("IsMoving", true);
                    animController.SetFloat("MoveSpeed", 0.5f);
                    if (CGameManager.manager.dayNightCycle.IsNight())
                    {
                        agent.speed = moveSpeed * 1.5f;
                    }
                    else
                    {
                        agent.speed = moveSpeed;
                    }

                    if (agent.isActiveAndEnabled)
                    {
                        targetVector = (currentTarget.transform.position - this.transform.position);
                        targetVector.Normalize();
                        agent.SetDestination(currentTarget.transform.position - targetVector * 2.5f);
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
            else
            {
                // Reaching the point within attackDistance, or an agent reporting no remaining
                // distance, ends the walk in idle.
                if (Vector3.Distance(currentTargetVec, this.transform.position) < attackDistance || agent.remainingDistance == 0)
                {
                    agent.isStopped = true;
                    animController.SetBool("IsMoving", false);
                    animController.SetFloat("MoveSpeed", 0f);

                    return EAIActions.idle;
                }
                else
                {
                    return EAIActions.walk;
                }
            }
        }
    }

    /// <summary>
    /// Attack state. It hides the stun marker and waits until layer 0 of the animator is in a state
    /// tagged idle, so bites cannot overlap. It then bites again if the target is still in reach,
    /// without the night multiplier. Either way the wolf returns to idle for re-evaluation.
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

            Vector3 tmp = currentTarget.transform.position;
            tmp.y = this.transform.position.y;
            this.transform.LookAt(tmp);

            StartCoroutine(SendDamage(attackDamage));
            return EAIActions.idle;
        }
        else
        {
            return EAIActions.idle;
        }
    }

    /// <summary>
    /// Leaves the death state only if health is above zero again, for example after being
    /// re-enabled with health restored.
    /// </summary>
    protected override EAIActions ActionDeath()
    {
        if (parameters.health > 0f)
        {
            return EAIActions.idle;
        }
        return EAIActions.death;
    }

    /// <summary>
    /// Stays staggered until actionTimer goes negative. Example: 70 damage gives 1.0, and with an
    /// aiTickRate of 0.5 the timer runs 1.0, 0.5, 0.0, then -0.5, so the fourth call returns idle.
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

    /// <summary>
    /// Eating lasts until eatTimer exceeds eatTime. The wolf then clears its target and sets its
    /// chase point to its own position, so the next walk treats it as already arrived. Example: at
    /// 60 frames per second each call adds about 1.67, so an eatTime of 2 ends on the second call.
    /// </summary>
    protected override EAIActions ActionEat()
    {
        eatTimer += Time.deltaTime * 100f;

        if (eatTimer > eatTime)
        {
            eatTimer = 0f;

            animController.SetBool("Eat", false);
            currentTarget = null;
            currentTargetVec = this.transform.position;
            return EAIActions.idle;
        }

        return EAIActions.eat;
    }

    // -------- INTERNAL -------- //

    private bool CanAttackTarget()
    {
        // No target means no attack. Callers rely on this before they dereference currentTarget.
        if (currentTarget == null)
        {
            return false;
        }

        CAIBase ai = currentTarget.GetComponent<CAIBase>();

        // A target that is an AI with no health left is dropped here, so the wolf stops biting
        // dead creatures and searches again.
        if (ai && ai.parameters.health <= 0)
        {
            currentTarget = null;
            return false;
        }

        if (CheckCollisionsBetweenTarget())
        {
            return false;
        }

        if (Vector3.Distance(currentTarget.transform.position, this.transform.position) < attackDistance)
        {
            return true;
        }
        else
        {
            return false;
        }


    }

    /// <summary>
    /// Returns true when something on targetBuildingsMask lies between the target and the wolf,
    /// with both ends raised 1 unit. Targets on any layer in buildingLayerMask skip the test and
    /// count as unobstructed. The bitwise check is true when OR-ing in the target's layer bit
    /// leaves the mask unchanged.
    /// </summary>
    public bool CheckCollisionsBetweenTarget()
    {

        if (buildingLayerMask == (buildingLayerMask | (1 << currentTarget.layer)))
        {
            return false;
        }

        if (Physics.Linecast(currentTarget.transform.position + (Vector3.up * 1f), this.transform.position + (Vector3.up * 1f), out RaycastHit hit, targetBuildingsMask, QueryTriggerInteraction.Ignore))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when a building-layer collider lies between the player and the wolf, with both
    /// ends raised 1 unit. The test runs only while the wolf has some target and always uses the
    /// player's position.
    /// </summary>
    public bool CheckCollisionsBetweenPlayer()
    {

        if (currentTarget)
        {

            if (Physics.Linecast(player.transform.position + (Vector3.up * 1f), this.transform.position + (Vector3.up * 1f), out RaycastHit hit, buildingLayerMask, QueryTriggerInteraction.Ignore))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans buildingLayerMask colliders within range and sets currentTarget. The player, NPCs and
    /// aggressive NPCs are taken on the first match. Buildings are considered only with
    /// onlyBuildings, and the nearest one wins. Pickups and creatures are added at random with
    /// anyTarget. If nothing new is found, the result is still true while the previous target is
    /// active.
    /// </summary>
    private bool FindNewTarget(float range, bool onlyBuildings = false, bool anyTarget = false)
    {
        GameObject tempOld = currentTarget;

        Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, range, buildingLayerMask);

        float currentDistance = 0;

        // Halves sensitivity by day by doubling the noise thresholds. At night the small cone
        // needs noise above 3, the wide cone above 5, and unconditional detection above 20; by day
        // these become 6, 10 and 40.
        int _dayNightMultiplier = 1;
        if (!CGameManager.manager.dayNightCycle.IsNight())
        {
            _dayNightMultiplier = 2;
        }

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].gameObject == this.gameObject)
                continue;

            if (!onlyBuildings && hitColliders[i].tag == "Player")
            {

                // An alarmed wolf always locks onto the player it finds. Otherwise the player's
                // noise level acts as a hearing radius: a player 4 units away with noise 5 is
                // heard.
                if (isAlarmed || DistanceToPlayer() < playerInteraction.noiseLevel)
                {
                    if (!isAlarmed)
                    {
                        FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Wolf_Roam.start();

                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                    if (!isAlarmed)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }
                    isAlarmed = true;


                    currentTarget = hitColliders[i].gameObject;
                    return true;
                }
                else if (!CheckCollisionsBetweenPlayer() && playerInteraction.noiseLevel > 3f * _dayNightMultiplier && playerInteraction.moveSpeedCurrent <= 5 && CheckIfObjectIsInViewCone(false, hitColliders[i].gameObject))
                {
                    if (!isAlarmed)
                    {
                        FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Wolf_Roam.start();

                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                    if (!isAlarmed)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }
                    isAlarmed = true;

                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    return true;
                }
                else if (!CheckCollisionsBetweenPlayer() && playerInteraction.noiseLevel > 5f * _dayNightMultiplier && CheckIfObjectIsInViewCone(true, hitColliders[i].gameObject))
                {
                    if (!isAlarmed)
                    {
                        FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Wolf_Roam.start();

                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                    if (!isAlarmed)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }
                    isAlarmed = true;

                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    return true;
                }
                else if (playerInteraction.noiseLevel > 20f * _dayNightMultiplier)
                {
                    if (!isAlarmed)
                    {
                        FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Wolf_Roam.start();

                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                    if (!isAlarmed)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }
                    isAlarmed = true;

                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    return true;
                }
                else if (DistanceToPlayer() < 1.5f)
                {
                    if (!isAlarmed)
                    {
                        FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                        FMODEventInstance_Wolf_Roam.start();

                        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    }
                    if (!isAlarmed)
                    {
                        CGameManager.manager.dayNightCycle.EnemySpotted();
                    }
                    isAlarmed = true;

                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    return true;
                }
            }
            else if (onlyBuildings && hitColliders[i].tag == "BuildableItem")
            {

                // Keeps the closest BuildableItem. A currentDistance of 0 means none has been
                // chosen yet.
                if (currentDistance == 0 || Vector3.Distance(hitColliders[i].transform.position, this.transform.position) < currentDistance)
                {
                    if (tempOld != hitColliders[i])
                    {

                        currentTarget = hitColliders[i].gameObject;
                        currentDistance = Vector3.Distance(hitColliders[i].transform.position, this.transform.position);
                    }
                }
            }
            else if (hitColliders[i].tag == "NPC" || (hitColliders[i].tag == "AgressiveNPC" && (isAlarmed || CheckIfObjectIsInViewCone(true, hitColliders[i].gameObject))))
            {
                CAIBase _ai = hitColliders[i].GetComponent<CAIBase>();
                var _ai2 = hitColliders[i].gameObject.GetComponent<CAIWolf>();
                // Skips other wolves and dead AIs. Unlike the player branches, this one plays the
                // roam sound without changing isAlarmed.
                if (!_ai2 && _ai && _ai.parameters.health > 0)
                {
                    currentTarget = hitColliders[i].gameObject;
                    _looseAfterChecksCount = looseAfterChecksCount;
                    FMODEventInstance_Wolf_Roam.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_Wolf_Roam.start();

                    PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_Roam);
                    return true;
                }
            }
        }

        // Gives each pickup and each creature in the sphere a 1 in 5 chance, rolled separately, to
        // become the target. The first success ends the search.
        if (anyTarget)
        {
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (!onlyBuildings && UnityEngine.Random.Range(0, 5) == 0 && hitColliders[i].tag == "PickableItem")
                {
                    currentTarget = hitColliders[i].gameObject;
                    return true;
                }

                if (!onlyBuildings && UnityEngine.Random.Range(0, 5) == 0 && hitColliders[i].tag == "Creature")
                {
                    currentTarget = hitColliders[i].gameObject;
                    return true;
                }

            }
        }

        if ((currentTarget != null) && (currentTarget.activeInHierarchy))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Смотрит в одну сторону ли вершены p1 и p2 от прямой по вершинам a и b
    /// </summary>
    private bool TriangleSameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b)
    {
        // Two points are on the same side of line ab when the cross products of ab with each point
        // have a non-negative dot product. A point lying on the line counts as the same side.
        Vector3 cp1 = Vector3.Cross(b - a, p1 - a);
        Vector3 cp2 = Vector3.Cross(b - a, p2 - a);
        return Vector3.Dot(cp1, cp2) >= 0;
    }

    /// <summary>
    /// Проверяет находится ли точка внутри треугольника abc
    /// </summary>
    private bool PointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
    {
        // A point lies inside the triangle when, for each edge, it is on the same side as the
        // opposite corner. Points on an edge count as inside.
        return TriangleSameSide(p, a, b, c) && TriangleSameSide(p, b, a, c) && TriangleSameSide(p, c, a, b);
    }

    private float DistanceToPlayer()
    {
        return Vector3.Distance(this.transform.position, player.transform.position);
    }

    /// <summary>
    /// Tests whether obj lies in a triangle with its apex at the wolf and its far corners
    /// viewDistance ahead, offset to each side by the rotated cone vector. Example: with
    /// viewDistance 12 and a cone of (3,0,0), the corners sit 12 units ahead and 3 units left and
    /// right.
    /// </summary>
    private bool CheckIfObjectIsInViewCone(bool isWide, GameObject obj)
    {
        if (isWide)
        {
            if (PointInTriangle(obj.transform.position, this.transform.position, this.transform.position + this.transform.forward * viewDistance + this.transform.rotation * ViewConeWide, this.transform.position + this.transform.forward * viewDistance - this.transform.rotation * ViewConeWide))
            {
                return true;
            }
        }
        else
        {
            if (PointInTriangle(obj.transform.position, this.transform.position, this.transform.position + this.transform.forward * viewDistance + this.transform.rotation * ViewConeSmall, this.transform.position + this.transform.forward * viewDistance - this.transform.rotation * ViewConeSmall))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Editor-only visualisation. When the wolf is alive it draws a green line to the current
    /// target, and for both cones it draws the two side edges.
    /// </summary>
    void OnDrawGizmosSelected()
    {

        if ((currentTarget) && (parameters.health > 0f))
        {
            Debug.DrawLine(this.transform.position + (Vector3.up * 1f), currentTarget.transform.position + (Vector3.up * 1f), Color.green);
        }

        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall);
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeSmall);
        Debug.DrawLine(transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall);

        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide);
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeWide);
        Debug.DrawLine(transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide);
    }

    /// <summary>
    /// Delays the bite by 0.4 seconds, plays the attack sounds, then waits another 0.1 seconds.
    /// Damage is delivered through SendMessage to TakeDamage only if the wolf is alive and not
    /// staggered, and the target is still within attackDistance. A target that steps away during
    /// the wind-up is not hit.
    /// </summary>
    private IEnumerator SendDamage(float damage)
    {
        yield return new WaitForSeconds(0.4f);
        if (!isDead)
        {
            FMODEventInstance_Wolf_Attack.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_Wolf_Attack.start();

            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Wolf_Attack);

            yield return new WaitForSeconds(0.1f);
            if ((currentTarget != null) && !isStaggered && (Vector3.Distance(currentTarget.transform.position, this.transform.position) < attackDistance))
            {
                currentTarget.SendMessage("TakeDamage", new CDamage(damage, this.gameObject));
            }
        }
    }

    /// <summary>
    /// Returns true when a collideMask collider lies on the line between the two points. Targets
    /// closer than 5 units always count as visible. The line is shortened by 1.5 units at each end
    /// so that colliders at the endpoints are not hit.
    /// </summary>
    private bool checkLinecast(Vector3 from, Vector3 to)
    {

        if (Vector3.Distance(from, to) < 5)
        {
            return false;
        }

        Vector3 tmp = from - to;
        tmp.Normalize();

        Debug.DrawLine(from - tmp * 1.5f, to + tmp * 1.5f, Color.red);
        if (Physics.Linecast(from - tmp * 1.5f, to + tmp * 1.5f, out RaycastHit hit, collideMask, QueryTriggerInteraction.Ignore))
        {
            Debug.Log(hit.collider.name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rolls each loot entry on its own. A dropChance of 25 drops that item for about a quarter of
    /// deaths, and several entries can drop together. Each drop spawns 1 unit up with up to half a
    /// unit of random horizontal scatter.
    /// </summary>
    public void DropLoot()
    {

        foreach (CAILootTable lt in lootTable)
        {
            if (UnityEngine.Random.Range(0f, 100f) < lt.dropChance)
            {
                GameObject obj = Instantiate(lt.item.worldRepresentationPrefab);
                obj.transform.position = this.transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 1f, UnityEngine.Random.Range(-0.5f, 0.5f));
                Debug.Log("Drop: " + lt.item.name);
            }
        }
    }

    /// <summary>
    /// Reached directly or through SendMessage. It ignores hits on a dead wolf, subtracts health,
    /// shows the health bar for player hits and floating damage text, and retargets the attacker.
    /// It then blinks the skin and either staggers and alerts nearby AIs, or finishes the death by
    /// reporting EnemyDespotted, flagging destruction and dropping loot.
    /// </summary>
    public void TakeDamage(CDamage damage)
    {
        if (isDead)
        {
            return;
        }

        // Sound failures are swallowed here so that they cannot stop the damage from being
        // applied.
        try
        {
            FMODEventInstance_Wolf_TakeDamage.start();
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Zombie_TakeDamage);
        }
        catch (Exception)
        {
        }
        

        parameters.health -= damage.damage;


        if ((damage.sender) && (damage.sender == player))
        {
            CGameManager.manager.enemyHealthBarShower.ShowEnemy(enemyName, parameters.health, defaultHealth);
        }

        try
        {
            FloatingTextController.CreateFloatingText("- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп"), transform, floatingTextShift, floatingTextColorHealth);
        }
        catch (Exception)
        {
        }
        

        // Player, NPC and aggressive NPC attackers all alarm the wolf. An aggressive NPC only
        // takes the target if the wolf is not mid-attack, while the next block makes the player or
        // an NPC the target unconditionally.
        if (damage.sender)
        {
            if (damage.sender == player || damage.sender.tag == "NPC" || damage.sender.tag == "AgressiveNPC")
            {
                if (currentAction != EAIActions.attack)
                {
                    currentTarget = damage.sender;
                    currentTargetVec = damage.sender.transform.position;
                }
                if ((!isAlarmed) && (CGameManager.manager.dayNightCycle))
                {
                    CGameManager.manager.dayNightCycle.EnemySpotted();
                }
                isAlarmed = true;
            }
        }

        if (damage.sender)
        {
            if (damage.sender == player || damage.sender.tag == "NPC")
            {
                currentTarget = damage.sender;
                currentTargetVec = damage.sender.transform.position;
                if ((!isAlarmed) && (CGameManager.manager.dayNightCycle))
                {
                    CGameManager.manager.dayNightCycle.EnemySpotted();
                }
                isAlarmed = true;
            }
        }

        StartCoroutine(DamageColorBlink());

        if (CheckHealth())
        {

            // Example: with aiStaggerStartsAt at 10, a 35-point hit staggers the wolf for 0.5 of
            // actionTimer and stops its agent. A 9-point hit does not stagger it.
            if (damage.damage >= aiStaggerStartsAt)
            {
                animController.SetTrigger("Stagger");
                actionTimer = damage.damage / 70;
                agent.isStopped = true;
                isStaggered = true;
                stunStatusObject.SetActive(true);
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0f);
            }
            AlertEveryoneAround();

            if (damage.damage >= aiBloodStartsAt)
            {
                if (bloodParticleSystem)
                {
                    bloodParticleSystem.Play();
                }
            }
        }
        else
        {
            // Because the despot is reported here on death, OnDisable and OnDestroy check for
            // health above zero before they report it again.
            if ((isAlarmed) && (CGameManager.manager.dayNightCycle))
            {
                CGameManager.manager.dayNightCycle.EnemyDespotted();
            }
            parameters.destroyNeeded = true;
            DropLoot();
        }
    }

    /// <summary>
    /// Alarms every CAIBase on the building mask within twice viewDistance. EnemySpotted is
    /// reported once for each AI that was not already alarmed.
    /// </summary>
    public void AlertEveryoneAround()
    {
        Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, this.viewDistance * 2, buildingLayerMask);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            CAIBase _ai = hitColliders[i].gameObject.GetComponent<CAIBase>();
            if ((_ai) && (!_ai.isAlarmed) && (CGameManager.manager.dayNightCycle))
            {
                CGameManager.manager.dayNightCycle.EnemySpotted();
            }
            if ((_ai))
            {
                _ai.isAlarmed = true;
            }
        }
    }

    /// <summary>
    /// Returns true while health is above zero. At zero or below it switches the wolf into the
    /// death state, plays the death trigger, and disables its collider and agent so that it stops
    /// moving and being hit.
    /// </summary>
    private bool CheckHealth()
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
            agent.enabled = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Disables the agent and, for a living alarmed wolf, reports EnemyDespotted, keeping the
    /// day/night spotted count balanced across pooling or deactivation.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        agent.enabled = false;
        if ((isAlarmed) && (parameters.health > 0) && (CGameManager.manager.dayNightCycle))
        {
            CGameManager.manager.dayNightCycle.EnemyDespotted();
        }
        isAlarmed = false;
    }

    /// <summary>
    /// Re-snaps the wolf to the NavMesh, restores the alive or dead flags from the synced health,
    /// and shows only the chosen skin with its cached texture. It then defers full reactivation by
    /// 2 seconds, resets the roam anchor, and randomises the first roam delay so that wolves
    /// enabled together do not roam in step.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();

        if (NavMesh.SamplePosition(gameObject.transform.position, out var hit, 500f, NavMesh.AllAreas))
        {
            gameObject.transform.position = hit.position;
            agent.enabled = true;
        }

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

        if (randomSkinOnAwake)
        {
            parameters.intVarible01 = UnityEngine.Random.Range(0, graphicModelVariations.Count - 1);
        }

        // Skins are switched only when the stored index is within range, so an out-of-range index
        // leaves the visibility of every variation as it was.
        if (graphicModelVariations.Count > parameters.intVarible01)
        {
            for (int i = 0; i < graphicModelVariations.Count; i++)
            {
                graphicModelVariations[i].SetActive(false);
            }
            graphicModelVariations[parameters.intVarible01].SetActive(true);
        }

        stunStatusObject.SetActive(false);
        graphicModelVariations[parameters.intVarible01].GetComponent<Renderer>().material.mainTexture = modelTex;
        StartCoroutine(EnableDelay(2f));


        onEnablePosition = transform.position;

        _roamtimer = UnityEngine.Random.Range(0f, roamtimer);

        // Wolves with the armed parameter start already alarmed.
        if (parameters.armed) {
            isAlarmed = true;
        }
    }

    /// <summary>
    /// Makes the wolf hunt the player without searching: it disables roaming, marks it alarmed
    /// against the player, and sets both the target and the chase point. Objects not tagged Player
    /// are ignored.
    /// </summary>
    public void ForceTarget(GameObject obj) {
        if (obj.tag == "Player") {
            canRoam = false;
            if ((!isAlarmed) && (CGameManager.manager.dayNightCycle))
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
        if ((isAlarmed) && (parameters.health > 0) && (CGameManager.manager.dayNightCycle)) {
            CGameManager.manager.dayNightCycle.EnemyDespotted();
        }
    }

    /// <summary>
    /// Flashes the skin by clearing its texture for 0.1 seconds, then restores the texture cached
    /// in InitAwake.
    /// </summary>
    IEnumerator DamageColorBlink()
    {
        graphicModelVariations[parameters.intVarible01].GetComponent<Renderer>().material.mainTexture = null;
        yield return new WaitForSeconds(0.1f);
        graphicModelVariations[parameters.intVarible01].GetComponent<Renderer>().material.mainTexture = modelTex;
    }

    /// <summary>
    /// After the delay a living wolf gets its collider and agent back. A dead one goes through
    /// CheckHealth's death handling again instead.
    /// </summary>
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
