/*
 * Drives one NPC through a tick-based idle, walk and attack cycle: each action method returns the
 * next action, checking death, stagger and speech first. Targets come from FindNewTarget: players
 * are taken only once the NPC is alarmed against them, while NPCs tagged AgressiveNPC are taken
 * when seen in a wide view triangle or once the NPC is alarmed. CheckIfCanAttack then decides, by
 * distance and line of sight, whether to start a melee or projectile coroutine. TakeDamage sets
 * the alarm flags and the attacker as target, and timed coroutines hold locks that space out
 * attacks and spoken phrases.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class CAINPC : CAIBase
{
    [Header("Характеристики")]
    public float attackDistance = 1f;
    /// <summary>
    /// ActionWalk stops and returns to idle when closer than this to currentTargetVec.
    /// </summary>
    public float stopDistance = 1.5f;
    public float attackDamage = 20f;
    public float moveSpeed = 2f;
    public float viewDistance = 12f; // дистанция обзора ИИ
    [Header("Связь параметров в объекте синхронизации CWorldObjectBaseParameters и параметров CAISimple")]
    [Header("parameters.health - жизни AI(aiHealth применяется только для скейла хелсбара)")]
    [Header("Графика")]
    public GameObject graphicModel;
    public GameObject graphicMesh;

    public Vector3 floatingTextShift = new Vector3(0, 3, 0);
    public ZPlayerWeaponType weaponType;

    public LayerMask collideMask;
    public LayerMask targetMask;

    private Texture modelTex;

    public Color floatingTextColorHealth;

    /// <summary>
    /// Local-space offsets for the far corners of the view triangles: each is rotated by the NPC's
    /// rotation and added to or subtracted from the point viewDistance ahead. Players are checked
    /// against the small triangle, AgressiveNPC targets against the wide one.
    /// </summary>
    public Vector3 ViewConeSmall;
    public Vector3 ViewConeWide;

    public int looseAfterChecksCount = 10;
    private int _looseAfterChecksCount = 10;
    public bool canRoam;
    /// <summary>
    /// Seconds between roam picks; _roamtimer counts down from it by aiTickRate on each idle tick.
    /// </summary>
    public float roamtimer;
    private float _roamtimer;
    public float rebuildPathTime = 2f;
    private float rebuildPathTimer;
    /// <summary>
    /// Destination point: a target's position captured when it was acquired, or a random roam
    /// point. The walk stop test and the attack line-of-sight test both use it.
    /// </summary>
    private Vector3 currentTargetVec;
    private GameObject currentTarget;
    private CAIBase currentTargetAI;

    private bool isDead;
    private bool isStaggered;

    /// <summary>
    /// Centre of the roaming area; OnEnable sets it only on the first enable, so later re-enables
    /// keep the original spot.
    /// </summary>
    private Vector3 onEnablePosition = new Vector3(0,0,0);
    [Header("Общение")]
    public CSpeech speechController;
    public List<string> neutralPhrasesToSay;
    public List<string> agressivePhrasesToSay;
    private bool phrasesLock;
    /// <summary>
    /// Seconds a spoken phrase blocks the next one (see PhraseLock).
    /// </summary>
    private float phrasesLockTimer = 5f;
    public GameObject questDialogueObject;
    [Header("Оружие")]
    public CGun gun;
    public GameObject defaultProjectile;
    public float attackRadius = 0.8f;
    public Vector3 attackHeight;
    public float attackTime = 0.5f;
    public float attackDelay = 1f;
    private bool firstEnable = true;
    /// <summary>
    /// True while an attack coroutine runs, from its start through attackTime and attackDelay, so
    /// ActionAttack starts at most one attack at a time.
    /// </summary>
    private bool attackLock;
    private int attackLayerMask;
    private int buildingLayerMask;

    public override void AfterAwake()
    {
        buildingLayerMask = LayerMask.GetMask("Obstacle");
        attackLayerMask = LayerMask.GetMask("Attackable");

        // Caches the original texture so DamageColorBlink can restore it after clearing it.
        modelTex = graphicMesh.GetComponent<Renderer>().material.mainTexture;
        onEnablePosition = transform.position;
    }

    /// <summary>
    /// Editor-only view of the line to the current target and of both view triangles, drawn with
    /// the same corner formulas that CheckIfObjectIsInViewCone tests.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (currentTarget && parameters.health > 0)
        {
            Debug.DrawLine(
                transform.position + Vector3.up * 1,
                currentTarget.transform.position + Vector3.up * 1,
                Color.green
            );
        }

        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall);
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeSmall);
        Debug.DrawLine(transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeSmall);

        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide);
        Debug.DrawLine(transform.position, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeWide);
        Debug.DrawLine(transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide, transform.position + transform.forward * viewDistance - transform.rotation * ViewConeWide);
    }

    /// <summary>
    /// Order matters: death and stagger win over everything, and an NPC that is off the NavMesh or
    /// speaking just waits. After those checks an attack is preferred, then chasing a found target,
    /// then roaming.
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

        if (isSpeaking)
        {
            return EAIActions.idle;
        }

        // _roamtimer starts at zero, so with aiTickRate 0.5 the first idle tick brings it to -0.5
        // and the NPC roams at once; after that it waits roamtimer seconds' worth of idle ticks.
        if (canRoam)
        {
            _roamtimer -= aiTickRate;
        }

        // CheckIfCanAttack clears currentTarget when it fails, so FindNewTarget must re-acquire
        // the target on each tick before the NPC can chase it.
        if (CheckIfCanAttack())
        {
            return EAIActions.attack;
        }

        if (FindNewTarget(10))
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);
            agent.SetDestination(currentTarget.transform.position);
            return EAIActions.walk;
        }

        if (canRoam && _roamtimer < 0.0f)
        {
            _roamtimer = roamtimer;
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);

            // Picks a point up to 8 units away on x and z around onEnablePosition, raised 1 unit;
            // it becomes currentTargetVec for the walk stop test.
            currentTargetVec = onEnablePosition + new Vector3(Random.Range(-8.0f, 8.0f), 1.0f, Random.Range(-8.0f, 8.0f));
            agent.SetDestination(currentTargetVec);
            return EAIActions.walk;
        }

        return EAIActions.idle;
    }

    protected override EAIActions ActionWalk()
    {
        if (isSpeaking)
        {
            return EAIActions.idle;
        }

        // Counts down toward a periodic path refresh; the refresh block below re-sets the
        // destination every rebuildPathTime seconds.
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

        if (CheckIfCanAttack())
        {
            agent.isStopped = true;
            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0.0f);
            return EAIActions.attack;
        }

        if (FindNewTarget(10))
        {
            agent.isStopped = false;
            animController.SetBool("IsMoving", true);
            animController.SetFloat("MoveSpeed", 0.5f);
            agent.SetDestination(currentTarget.transform.position);
            return EAIActions.walk;
        }

        // Drops back to idle when the path cannot be fully reached or the agent was disabled; the
        // idle tick then plans again.
        if (agent.pathStatus == NavMeshPathStatus.PathInvalid || agent.pathStatus == NavMeshPathStatus.PathPartial || !agent.enabled)
        {
            agent.enabled = true;
            return EAIActions.idle;
        }

        // A near-zero velocity means the agent stalled. It re-sends its destination, flattened to
        // the NPC's height when it has a target, and zeroes rebuildPathTimer so the periodic
        // refresh waits one more tick.
        if (agent.velocity.magnitude > 0.02f)
        {
            animController.SetFloat("MoveSpeed", agent.velocity.magnitude);
            animController.SetBool("IsMoving", true);
        }
        else if (currentTarget == null)
        {
            animController.SetFloat("MoveSpeed", 0.2f);
            agent.SetDestination(currentTargetVec);
        }
        else
        {
            animController.SetFloat("MoveSpeed", 0.2f);
            Vector3 vec = currentTarget.transform.position;
            vec.y = transform.position.y;
            animController.SetBool("IsMoving", false);
            agent.SetDestination(vec);
            rebuildPathTimer = 0;
        }

        if (rebuildPathTimer < 0)
        {
            rebuildPathTimer = rebuildPathTime;
            if (currentTarget == null)
            {
                agent.SetDestination(currentTargetVec);
            }
            else
            {
                agent.SetDestination(currentTarget.transform.position);
            }
        }

        // Stops either near currentTargetVec or when the agent reports no distance left; for a
        // chased target currentTargetVec is the acquisition position, not the target's live
        // position.
        if (Vector3.Distance(currentTargetVec, transform.position) < stopDistance || agent.remainingDistance == 0.0f)
        {
            agent.isStopped = true;

            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0.0f);

            return EAIActions.idle;
        }

        return EAIActions.walk;
    }

    /// <summary>
    /// Starts at most one attack coroutine, only if the target is not a dead CAIBase, and always
    /// returns idle, so the next tick checks attack range again.
    /// </summary>
    protected override EAIActions ActionAttack()
    {
        if (isSpeaking)
        {
            return EAIActions.idle;
        }

        if (phrasesLock == false)
        {
            // The lock starts before the phrase is shown, so repeated attack ticks do not stack
            // phrases within phrasesLockTimer seconds.
            StartCoroutine(PhraseLock());
            speechController.ShowText(agressivePhrasesToSay[Random.Range(0, agressivePhrasesToSay.Count)]);
        }

        if (weaponType == ZPlayerWeaponType.gunsimple && gun)
        {
            if (currentTargetAI && currentTargetAI.parameters.health <= 0)
            {
                return EAIActions.idle;
            }

            if (attackLock == false)
            {
                StartCoroutine(ExecuteAttackProjectile());
            }
        }
        else if (weaponType == ZPlayerWeaponType.melee)
        {
            if (currentTargetAI && currentTargetAI.parameters.health <= 0)
            {
                return EAIActions.idle;
            }

            if (attackLock == false)
            {
                StartCoroutine(ExecuteAttackMelee());
            }
        }

        return EAIActions.idle;
    }

    /// <summary>
    /// Melee swing: faces the target, waits attackTime for the animation, then damages everything
    /// on the Attackable layer in a sphere, then waits attackDelay before releasing attackLock.
    /// With defaults the lock lasts 0.5 + 1 = 1.5 s.
    /// </summary>
    private IEnumerator ExecuteAttackMelee()
    {
        attackLock = true;

        animController.SetInteger("AttackType", 1);
        animController.SetTrigger("Attack");

        Vector3 targetPosition = currentTarget.transform.position;
        // Flattening the target's height to the NPC's own keeps LookAt from tilting the NPC up or
        // down.
        targetPosition.y = transform.position.y;
        transform.LookAt(targetPosition);

        yield return new WaitForSeconds(attackTime);

        // The sphere is centred attackHeight above the NPC and 2 units along the graphic model's
        // forward, with radius attackRadius.
        Collider[] AllOverlappingColliders =
    Physics.OverlapSphere(transform.position + attackHeight + graphicModel.transform.forward * 2, attackRadius, attackLayerMask);

        foreach (Collider col in AllOverlappingColliders)
        {
            // Damage is delivered by message to each collider; with attackDamage 20 the sent value
            // is 20 + 20 = 40.
            col.SendMessage("TakeDamage", new CDamage(Mathf.RoundToInt(attackDamage + attackDamage), gameObject));
        }

        yield return new WaitForSeconds(attackDelay);

        attackLock = false;
    }

    /// <summary>
    /// Ranged attack: same lock timing as melee, but after attackTime it fires the gun and spawns
    /// defaultProjectile at the gun's bullet position.
    /// </summary>
    private IEnumerator ExecuteAttackProjectile()
    {
        attackLock = true;

        animController.SetTrigger("Shoot");
        animController.SetInteger("AttackType", 0);

        Vector3 targetPosition = currentTarget.transform.position;
        targetPosition.y = transform.position.y;
        transform.LookAt(targetPosition);

        yield return new WaitForSeconds(attackTime);

        Vector3 shootPos = new Vector3(0, 0, 0);
        gun.Shoot();
        shootPos = gun.bulletPosition.transform.position;

        GameObject projObj = Instantiate(defaultProjectile);
        CProjectile proj = projObj.GetComponent<CProjectile>();

        projObj.transform.position = shootPos;
        proj.speed = 15;
        proj.damage = attackDamage;
        // The projectile flies along the model's facing, which the LookAt above turned toward
        // where the target stood at attack start.
        proj.direction = graphicModel.transform.forward;
        proj.damageSender = gameObject;

        yield return new WaitForSeconds(attackDelay);

        attackLock = false;
    }

    /// <summary>
    /// Scans colliders on targetMask within range and returns true on the first acceptable one,
    /// with currentTarget, currentTargetVec and currentTargetAI set.
    /// </summary>
    bool FindNewTarget(float range)
    {
        Collider[] rangeChecks = Physics.OverlapSphere(transform.position, range, targetMask);

        for (int i = 0; i < rangeChecks.Length; i++)
        {
            if (rangeChecks[i].tag == "Player")
            {
                // A player who is seen but not alarmed against only triggers a neutral phrase and
                // is never targeted here; targeting the player needs isAlarmedAgainstPlayer.
                if (isAlarmedAgainstPlayer || CheckIfObjectIsInViewCone(false, rangeChecks[i].gameObject))
                {
                    if (isAlarmedAgainstPlayer)
                    {
                        currentTarget = rangeChecks[i].gameObject;
                        currentTargetVec = currentTarget.transform.position;
                        currentTargetAI = currentTarget.GetComponent<CAIBase>();

                        if (phrasesLock == false)
                        {
                            StartCoroutine(PhraseLock());
                            speechController.ShowText(agressivePhrasesToSay[Random.Range(0, agressivePhrasesToSay.Count)]);
                        }

                        return true;
                    }
                    else if (phrasesLock == false)
                    {
                        StartCoroutine(PhraseLock());
                        speechController.ShowText(neutralPhrasesToSay[Random.Range(0, neutralPhrasesToSay.Count)]);
                    }
                }
            }
            else if (rangeChecks[i].tag == "AgressiveNPC")
            {

                if (isAlarmed || CheckIfObjectIsInViewCone(true, rangeChecks[i].gameObject))
                {
                    currentTarget = rangeChecks[i].gameObject;
                    currentTargetVec = currentTarget.transform.position;
                    currentTargetAI = currentTarget.GetComponent<CAIBase>();

                    // An AgressiveNPC counts only when it has a CAIBase with health above zero;
                    // otherwise the target fields are cleared and the scan continues.
                    if (currentTargetAI && currentTargetAI.parameters.health > 0)
                    {
                        if (phrasesLock == false)
                        {
                            StartCoroutine(PhraseLock());
                            speechController.ShowText(agressivePhrasesToSay[Random.Range(0, agressivePhrasesToSay.Count)]);
                        }

                        // Hides the quest dialogue object while fighting; it is shown again when
                        // no target remains.
                        if (questDialogueObject)
                        {
                            questDialogueObject.SetActive(false);
                        }

                        return true;
                    }
                    else
                    {
                        currentTarget = null;
                        currentTargetAI = null;
                    }
                }
            }
        }

        // Reached when nothing qualified: both alarm flags reset here, so alarm lasts only while a
        // target stays in range.
        currentTarget = null;
        currentTargetAI = null;

        isAlarmedAgainstPlayer = false;
        isAlarmed = false;

        if (questDialogueObject)
        {
            questDialogueObject.SetActive(true);
        }

        return false;
    }

    /// <summary>
    /// True when obj's position lies in the chosen view triangle and no Obstacle collider blocks a
    /// line between the two objects, both raised 1 unit.
    /// </summary>
    private bool CheckIfObjectIsInViewCone(bool isWide, GameObject obj)
    {
        if (isWide)
        {
            if (PointInTriangle(obj.transform.position, transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeWide,
                transform.position + transform.forward * viewDistance - transform.rotation * ViewConeWide))
            {
                RaycastHit hit;
                return !Physics.Linecast(obj.transform.position + Vector3.up * 1,
                        transform.position + Vector3.up * 1, out hit, buildingLayerMask, QueryTriggerInteraction.Ignore);
            }
        }
        else
        {
            if (PointInTriangle(obj.transform.position, transform.position, transform.position + transform.forward * viewDistance + transform.rotation * ViewConeSmall,
                transform.position + transform.forward * viewDistance - transform.rotation * ViewConeSmall))
            {
                RaycastHit hit;
                return !Physics.Linecast(obj.transform.position + Vector3.up * 1,
                        transform.position + Vector3.up * 1, out hit, buildingLayerMask, QueryTriggerInteraction.Ignore);
            }
        }

        return false;
    }

    /// <summary>
    /// Same-side test: cross products of edge a-b with each point share a direction when both
    /// points lie on the same side of the edge. A zero product counts as same side, so points on an
    /// edge pass.
    /// </summary>
    private bool TriangleSameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b)
    {
        Vector3 cp1 = Vector3.Cross(b - a, p1 - a);
        Vector3 cp2 = Vector3.Cross(b - a, p2 - a);
        return Vector3.Dot(cp1, cp2) >= 0;
    }

    /// <summary>
    /// p is inside when, for each edge, it lies on the same side as the opposite vertex.
    /// </summary>
    private bool PointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
    {
        return TriangleSameSide(p, a, b, c) && TriangleSameSide(p, b, a, c) && TriangleSameSide(p, c, a, b);
    }

    /// <summary>
    /// Runs the player-neutral check first, then allows an attack only when the target is within
    /// attackDistance, is alive or is the alarming player, and the line from currentTargetVec to
    /// the NPC is clear of Obstacle colliders. On any failure it drops currentTarget and lowers the
    /// weapon pose.
    /// </summary>
    bool CheckIfCanAttack()
    {
        CheckIfNeedToBecomeNeutralToPlayer();

        if (currentTarget && Vector3.Distance(currentTarget.transform.position, transform.position) < attackDistance)
        {
            if ((currentTargetAI && currentTargetAI.parameters.health > 0) || isAlarmedAgainstPlayer)
            {
                RaycastHit hit;
                if (Physics.Linecast(currentTargetVec + Vector3.up * 1,
                        transform.position + Vector3.up * 1, out hit, buildingLayerMask, QueryTriggerInteraction.Ignore) == false)
                {
                    AnimationWeaponSwitch(true);
                    return true;
                }
            }
        }

        AnimationWeaponSwitch(false);
        currentTarget = null;
        return false;
    }

    /// <summary>
    /// Uses the player object from CGameManager; once the player is farther than attackDistance,
    /// the NPC stops treating them as hostile and shows its quest dialogue again.
    /// </summary>
    void CheckIfNeedToBecomeNeutralToPlayer()
    {
        if (isAlarmedAgainstPlayer && Vector3.Distance(CGameManager.manager.playerObjectTransform.position, transform.position) > attackDistance)
        {
            if (currentTarget == CGameManager.manager.playerObject)
            {
                currentTarget = null;
            }
            isAlarmedAgainstPlayer = false;

            if (questDialogueObject)
            {
                questDialogueObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While isSpeaking is set, every action method returns idle; TakeDamage clears it and closes
    /// the dialogue.
    /// </summary>
    public override void InitiateSpeak(bool speak, CQuestDialogueDataBase baseD)
    {
        isSpeaking = speak;
        questDialogue = baseD;
        agent.isStopped = true;
        animController.SetBool("IsMoving", false);
        animController.SetFloat("MoveSpeed", 0.0f);
    }

    /// <summary>
    /// Sets the animator weapon flags: for an armed NPC, only the flag matching weaponType is set;
    /// any other weapon type, or disarming, clears both.
    /// </summary>
    private void AnimationWeaponSwitch(bool armed)
    {
        if (armed)
        {
            if (weaponType == ZPlayerWeaponType.gunauto)
            {
                animController.SetBool("Weapon_AutoGun", true);
                animController.SetBool("Weapon_HandGun", false);
            }
            else if (weaponType == ZPlayerWeaponType.gunsimple)
            {
                animController.SetBool("Weapon_HandGun", true);
                animController.SetBool("Weapon_AutoGun", false);
            }
            else
            {
                animController.SetBool("Weapon_AutoGun", false);
                animController.SetBool("Weapon_HandGun", false);
            }
        }
        else
        {
            animController.SetBool("Weapon_AutoGun", false);
            animController.SetBool("Weapon_HandGun", false);
        }
    }

    /// <summary>
    /// Holds phrasesLock for phrasesLockTimer seconds; callers check the lock before starting it,
    /// so only one runs at a time.
    /// </summary>
    IEnumerator PhraseLock()
    {
        phrasesLock = true;
        yield return new WaitForSeconds(phrasesLockTimer);
        phrasesLock = false;
    }

    /// <summary>
    /// Receiver for the TakeDamage message. It subtracts health, shows the enemy health bar when
    /// the player hit it, and interrupts speech. It then shows floating damage text and makes the
    /// sender the current target, raising isAlarmed for AgressiveNPC senders and
    /// isAlarmedAgainstPlayer for the player.
    /// </summary>
    void TakeDamage(CDamage damage)
    {
        if (isDead)
        {
            return;
        }

        parameters.health -= damage.damage;
        if (damage.sender && damage.sender == player)
        {
            CGameManager.manager.enemyHealthBarShower.ShowEnemy(enemyName, parameters.health, defaultHealth);
        }

        if (isSpeaking)
        {
            isSpeaking = false;
            questDialogue.CloseDialogue();
        }

        // Errors in creating the floating text are logged and swallowed so the retargeting below
        // still runs.
        try
        {
            FloatingTextController.CreateFloatingText(
                "- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп")
                , graphicModel.transform
                , floatingTextShift
                , floatingTextColorHealth);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        if (damage.sender.tag == "AgressiveNPC")
        {
            isAlarmed = true;
            currentTarget = damage.sender;
            currentTargetVec = currentTarget.transform.position;
            currentTargetAI = currentTarget.GetComponent<CAIBase>();
        }
        else if (damage.sender == player)
        {
            isAlarmedAgainstPlayer = true;
            currentTarget = damage.sender;
            currentTargetVec = currentTarget.transform.position;
            currentTargetAI = currentTarget.GetComponent<CAIBase>();
        }

        if (questDialogueObject)
        {
            questDialogueObject.SetActive(false);
        }

        StartCoroutine(DamageColorBlink());
    }

    /// <summary>
    /// Damage feedback: removes the main texture for 0.1 s, then restores the texture cached in
    /// AfterAwake.
    /// </summary>
    IEnumerator DamageColorBlink()
    {
        graphicMesh.GetComponent<Renderer>().material.mainTexture = null;
        yield return new WaitForSeconds(0.1f);
        graphicMesh.GetComponent<Renderer>().material.mainTexture = modelTex;
    }

    /// <summary>
    /// Hides the base OnEnable, so the base version is called explicitly before the first-enable
    /// position is recorded.
    /// </summary>
    private new void OnEnable()
    {
        base.OnEnable();

        if (firstEnable == true)
        {
            firstEnable = false;
            onEnablePosition = transform.position;
        }
    }
}
