/*
 * Runs a companion pet that follows the player, wanders near itself, attacks living AI and
 * collects pickable items for the player by overriding the idle, walk and attack actions inherited
 * from CAIBase. Each action returns the action to run next. The actions share state across calls
 * through pointOfInterest, target, targetAi, targetCPickableItem, idleTImer and
 * calledBackToPlayer. CallBackToPlayer only sets the destination and the flag, and the next idle,
 * walk or attack action acts on them. TakeDamage blinks the model's texture on a hit and destroys
 * the pet once health reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using FMODUnity;
public class CAIPet : CAIBase
{
    /// <summary>
    /// Its renderer's main texture is cached on enable and briefly cleared on each hit as damage
    /// feedback.
    /// </summary>
    public GameObject graphicModel;

    /// <summary>
    /// Shared destination: a random wander spot, the player's position, a target's position, or the
    /// spot recorded by CallBackToPlayer.
    /// </summary>
    private Vector3 pointOfInterest;
    /// <summary>
    /// Set by CheckForObjectAround; ActionAttack checks targetAi first and then targetCPickableItem
    /// to decide whether to hit or to collect.
    /// </summary>
    private GameObject target;
    private CAIBase targetAi;
    private CPickableItem targetCPickableItem;
    private Texture modelTex;
    /// <summary>
    /// While positive, ActionIdle only counts it down by Time.deltaTime and keeps the pet idle; it
    /// is set after arriving at a point and after each attack.
    /// </summary>
    private float idleTImer;
    private bool calledBackToPlayer;

    /// <summary>
    /// Beyond this distance from the player, the idle action drops everything else and heads for
    /// the player at speedCatchUp.
    /// </summary>
    public float playerMaxDistance = 5f;
    public float idleAfterPointOfInterest = 1f;
    public float speedNormal = 3;
    public float speedCatchUp = 10;

    /// <summary>
    /// Rebuilt on every ActionIdle call from the "Attackable" and "PickableItems" layers and used
    /// to filter the overlap search in CheckForObjectAround.
    /// </summary>
    private LayerMask layerForPointsOfInterest;

    [EventRef]
    public string FMODEvent_Pick;
    private FMOD.Studio.EventInstance FMODEventInstance_Pick;
    [EventRef]
    public string FMODEvent_TakeDamage;
    private FMOD.Studio.EventInstance FMODEventInstance_TakeDamage;
    [EventRef]
    public string FMODEvent_Attack;
    private FMOD.Studio.EventInstance FMODEventInstance_Attack;
    [EventRef]
    public string FMODEvent_FoundEnemy;
    private FMOD.Studio.EventInstance FMODEventInstance_FoundEnemy;

    public override void OnEnable()
    {
        // Cached here so DamageColorBlink can put the texture back after clearing it.
        modelTex = graphicModel.GetComponent<Renderer>().material.mainTexture;
        ticksToAutoDestroyDone = ticksToAutoDestroy;
        StartCoroutine(CoroutinedUpdate());
        if (!agent)
            agent = gameObject.GetComponent<NavMeshAgent>();
        CGameManager.manager.world.UpdateNavigation();

        // Each instance is created once and restarted for every event, after being placed at the
        // pet's current position.
        FMODEventInstance_TakeDamage = RuntimeManager.CreateInstance(FMODEvent_TakeDamage);
        FMODEventInstance_Attack = RuntimeManager.CreateInstance(FMODEvent_Attack);
        FMODEventInstance_FoundEnemy = RuntimeManager.CreateInstance(FMODEvent_FoundEnemy);
        FMODEventInstance_Pick = RuntimeManager.CreateInstance(FMODEvent_Pick);
    }



    protected override EAIActions ActionIdle()
    {
        // Must be set before CheckForObjectAround runs further down; otherwise the overlap search
        // would use an empty mask.
        layerForPointsOfInterest = LayerMask.GetMask(new string[2] { "Attackable", "PickableItems" });

        // A call-back takes priority over everything else; if the agent is off the NavMesh it
        // cannot path, so the pet is moved straight to the player instead.
        if (calledBackToPlayer)
        {
            if (agent.isOnNavMesh)
            {
                agent.speed = speedCatchUp;
                calledBackToPlayer = false;
                return EAIActions.walk;
            }
            else
            {
                calledBackToPlayer = false;
                transform.position = CGameManager.manager.playerObjectTransform.position;
            }
        }

        if (idleTImer > 0)
        {
            idleTImer -= Time.deltaTime;
            return EAIActions.idle;
        }

        animController.SetBool("Eat", false);

        // The checks run in priority order: player too far, then a creature or item within 15
        // units, then a random spot. FindPointOfInterest always returns true, so the pet walks
        // whenever it is not pausing.
        if (CheckIfPlayerFarAway())
            return EAIActions.walk;

        if (CheckForObjectAround(15))
            return EAIActions.walk;

        if (FindPointOfInterest())
            return EAIActions.walk;

        agent.isStopped = true;
        if (CheckCanAttackTarget())
        {
            return EAIActions.attack;
        }

        return EAIActions.idle;
    }
    /// <summary>
    /// Moves toward pointOfInterest when there is no target, or chases target. It returns idle on
    /// arrival or when the target dies, and attack once the target is within 3 units.
    /// </summary>
    protected override EAIActions ActionWalk()
    {
        if (!agent.isOnNavMesh)
            return EAIActions.idle;

        if (calledBackToPlayer)
        {
            return ReturnToPlayer();
        }

        if (target == null)
        {
            // Within 2 units counts as arrival: the pet stops and pauses for
            // idleAfterPointOfInterest before choosing again.
            if (Vector3.Distance(pointOfInterest, transform.position) < 2)
            {
                agent.isStopped = true;
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0);
                idleTImer = idleAfterPointOfInterest;
                return EAIActions.idle;
            }
            else
            {
                // At low speed the move blend is half the actual speed, for example 1.0 gives 0.5,
                // so the animation matches acceleration.
                if (agent.velocity.magnitude < 1.2f)
                {
                    animController.SetBool("IsMoving", true);
                    animController.SetFloat("MoveSpeed", (agent.velocity.magnitude)/2);
                }
                // The path is restarted when the agent was stopped by an earlier stop or has
                // stalled at zero velocity.
                if (agent.isStopped || agent.velocity.magnitude == 0)
                {
                    agent.isStopped = false;
                    transform.LookAt(pointOfInterest);
                    animController.SetBool("IsMoving", true);
                    animController.SetFloat("MoveSpeed", 5.8f);
                    agent.SetDestination(pointOfInterest);
                }
            }
        }
        else
        {
            // The destination is refreshed on every call because the target may move.
            agent.SetDestination(target.transform.position);
            // A target AI that died while being chased is dropped, and the pet goes back to idle.
            if (targetAi && targetAi.parameters.health <= 0)
            {
                targetAi = null;
                target = null;
                agent.isStopped = true;
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0);
                return EAIActions.idle;
            }
            if (CheckCanAttackTarget())
            {
                agent.isStopped = true;
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0);
                return EAIActions.attack;
            }
            if (Vector3.Distance(target.transform.position, transform.position) < 3)
            {
                agent.isStopped = true;
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", 0);
                return EAIActions.idle;
            }
            if (agent.velocity.magnitude < 1.2f)
            {
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", (agent.velocity.magnitude)/2);
            }
            if (agent.isStopped)
            {
                agent.isStopped = false;
                transform.LookAt(pointOfInterest);
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", 0.9f);
                agent.SetDestination(target.transform.position);
            }
        }
        return EAIActions.walk;
    }
    /// <summary>
    /// Resolves one attack or pickup against the stored target, then clears all targets and pauses
    /// through idleTImer.
    /// </summary>
    protected override EAIActions ActionAttack()
    {
        if (calledBackToPlayer)
        {
            return ReturnToPlayer();
        }

        idleTImer = 1.4f;
        animController.SetBool("IsMoving", false);
        animController.SetFloat("MoveSpeed", 0);
        if (targetAi != null)
        {
            pointOfInterest = targetAi.gameObject.transform.position;
            transform.LookAt(targetAi.gameObject.transform.position);
            animController.SetTrigger("Attack");
            // SendMessage calls a TakeDamage(CDamage) method on the target's GameObject, here with
            // 10 damage.
            targetAi.SendMessage("TakeDamage", new CDamage(10));


            FMODEventInstance_Attack.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_Attack.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Wolf_Attack);
        }
        else if (targetCPickableItem != null)
        {
            transform.LookAt(targetCPickableItem.gameObject.transform.position);
            animController.SetTrigger("Eat");
            pointOfInterest = transform.position;
            // The pet collects the item through the player's interaction component.
            CGameManager.manager.playerInteraction.PlayerCollectItem(targetCPickableItem, false);
            FMODEventInstance_Pick.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_Pick.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Pick_sound);
        }
        
        // All target references are cleared so that the next idle action searches again from
        // scratch.
        targetAi = null;
        targetCPickableItem = null;
        target = null;
        idleTImer = idleAfterPointOfInterest;
        return EAIActions.idle;
    }

    /// <summary>
    /// A call-back, while walking or attacking, drops the pet's target and sends it at catch-up
    /// speed to where the player was when called.
    /// </summary>
    private EAIActions ReturnToPlayer()
    {
        agent.speed = speedCatchUp;
        calledBackToPlayer = false;
        target = null;
        targetAi = null;
        targetCPickableItem = null;
        agent.SetDestination(pointOfInterest);
        return EAIActions.walk;
    }

    /// <summary>
    /// Each step turns 20% of the remaining angle, so 0.8^n of it is left after n steps; after 40
    /// steps about 0.0001 remains. Each step waits at least 0.01 s.
    /// </summary>
    private IEnumerator RotateToLookAt(Vector3 dest)
    {
        for (int i = 0; i < 40; i++)
        {
            Quaternion rotation = Quaternion.LookRotation(dest - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 0.2f);

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// With playerMaxDistance 5, a player 6 units away sets pointOfInterest to the player and
    /// selects speedCatchUp. Otherwise speed resets to speedNormal, so each call also sets the
    /// agent's speed.
    /// </summary>
    private bool CheckIfPlayerFarAway()
    {
        if (Vector3.Distance(player.transform.position, transform.position) > playerMaxDistance)
        {
            pointOfInterest = player.transform.position;
            agent.speed = speedCatchUp;
            return true;
        }
        agent.speed = speedNormal;
        return false;
    }
    /// <summary>
    /// Picks the nearest living AI within radius; only if there is none does it pick the nearest
    /// uncollected item. On a hit it sets target and pointOfInterest and faces the choice.
    /// </summary>
    private bool CheckForObjectAround(float radius)
    {
        GameObject lastTarget = target;
        // target is cleared first, so a false result leaves no target. The previous value is kept
        // only to decide whether to play the found-enemy sound.
        target = null;
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius, layerForPointsOfInterest);
        GameObject closets = null;
        float dist = 99999f;
        bool found = false;
        foreach (Collider s in colliders)
        {
            // The pet itself and the player object are skipped in both passes.
            if (s.gameObject != gameObject && s.gameObject != CGameManager.manager.playerObject)
            {
                CAIBase ai = s.GetComponent<CAIBase>();
                if (ai != null && ai.parameters.health > 0)
                {
                    if (Vector3.Distance(transform.position, s.transform.position) < dist)
                    {
                        dist = Vector3.Distance(transform.position, s.transform.position);
                        closets = s.gameObject;
                        found = true;
                    }
                }
            }
        }
        // Living AI wins regardless of distance, so a creature 14 units away is chosen over an
        // item 1 unit away.
        if (found)
        {
            CAIBase aiClosets = closets.GetComponent<CAIBase>();
            target = closets.gameObject;
            targetAi = aiClosets;
            transform.LookAt(targetAi.gameObject.transform.position);
            pointOfInterest = closets.transform.position;
            return true;
        }
        // This pass runs only when no living AI was found, so dist is still 99999 here.
        foreach (Collider s in colliders)
        {
            if (s.gameObject != gameObject && s.gameObject != CGameManager.manager.playerObject)
            {
                CPickableItem item = s.GetComponent<CPickableItem>();
                if (item != null)
                {
                    if (item != null && !item.collected)
                    {
                        if (Vector3.Distance(transform.position, s.transform.position) < dist)
                        {
                            dist = Vector3.Distance(transform.position, s.transform.position);
                            closets = s.gameObject;
                            found = true;
                        }
                    }
                }
            }
        }
        if (found)
        {
            CPickableItem pickableItem = closets.GetComponent<CPickableItem>();
            // The found-enemy sound plays only when the chosen object differs from the previous
            // target and also carries a CAIBase.
            if (lastTarget != closets)
            {
                CAIBase ai = closets.GetComponent<CAIBase>();
                if (ai)
                {
                    FMODEventInstance_FoundEnemy.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
                    FMODEventInstance_FoundEnemy.start();
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.FoundEnemy);
                }
            }
            target = closets.gameObject;
            targetCPickableItem = pickableItem;
            transform.LookAt(targetCPickableItem.gameObject.transform.position);
            pointOfInterest = closets.transform.position;
            return true;
        }
        return false;
    }
    private bool CheckCanAttackTarget()
    {
        // Item targets leave targetAi null, so for them only the 3-unit distance matters.
        return (target != null && Vector3.Distance(target.transform.position, transform.position) < 3 && (targetAi == null || targetAi.parameters.health > 0));
    }
    private bool FindPointOfInterest()
    {
        // The offset is random within a 12 by 12 square on x and z with zero height, for example
        // (3, 0, -5) added to the pet's position.
        pointOfInterest = new Vector3(UnityEngine.Random.Range(-6f, 6f), 0, UnityEngine.Random.Range(-6f, 6f));
        pointOfInterest = gameObject.transform.position + pointOfInterest;
        agent.speed = speedNormal;
        transform.LookAt(pointOfInterest);
        return true;
    }

    /// <summary>
    /// Records the player's position at call time; the pet goes to that spot even if the player
    /// moves afterwards.
    /// </summary>
    public void CallBackToPlayer()
    {
        pointOfInterest = CGameManager.manager.playerObjectTransform.position;
        agent.speed = speedCatchUp;
        calledBackToPlayer = true;
    }

    /// <summary>
    /// Subtracts the damage. While health stays positive it shows floating text and blinks the
    /// texture; otherwise it clamps health to 0 and destroys the pet. For example, 15 health and 10
    /// damage leaves 5.
    /// </summary>
    public void TakeDamage(CDamage damage)
    {
        parameters.health -= damage.damage;
        if (parameters.health > 0)
        {
            // Any exception from the floating text is caught here, so the damage blink still
            // starts.
            try
            {
                FloatingTextController.CreateFloatingText("- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп"), transform, Vector3.zero, Color.red);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            StartCoroutine(DamageColorBlink());
        }
        else
        {
            parameters.health = 0;
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Clears the main texture for 0.1 s, then restores the texture cached in OnEnable.
    /// </summary>
    IEnumerator DamageColorBlink()
    {
        graphicModel.GetComponent<Renderer>().material.mainTexture = null;
        yield return new WaitForSeconds(0.1f);
        graphicModel.GetComponent<Renderer>().material.mainTexture = modelTex;
    }
}
