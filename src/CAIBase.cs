/*
 * Base behaviour for creatures driven by a state machine that advances once every aiTickRate
 * seconds. Awake saves the prefab health and runs InitAwake, which caches the player, the
 * NavMeshAgent and the FMOD impact sound instances. While the object is enabled, a self-restarting
 * coroutine calls StateMachine on each tick. StateMachine runs the method for currentAction and
 * stores the action it returns as the next one. Every action method here returns idle, so real
 * behaviour comes from overrides, and disabling the object stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;

public class CAIBase : CWorldObjectBase
{
    // Как часто ИИ будет пересчитывать логику поведения. По умолчанию 1
    public float aiTickRate = 1;
    // Название для отображения в интерфейсе UI
    public string enemyName = "Creature";
    /// <summary>
    /// Built once in Awake from aiTickRate and reused on every tick. Changing aiTickRate afterwards
    /// does not change the interval.
    /// </summary>
    protected WaitForSeconds shortWait;
    protected NavMeshAgent agent;
    protected GameObject player;
    protected ZPlayerInteraction playerInteraction;
    // is used on MODEL AN in animator property
    public Animator animController;
    /// <summary>
    /// Action run on the next tick. Each tick replaces it with the value returned by the current
    /// action's method.
    /// </summary>
    protected EAIActions currentAction;
    public bool isAlarmed = false;
    public bool isAlarmedAgainstPlayer = false;
    [HideInInspector]public bool isSpeaking = false;

    // перехват звука
    [EventRef]
    public string FMODEvent_impact_sharp;
    FMOD.Studio.EventInstance FMODEventInstance_impact_sharp;

    [EventRef]
    public string FMODEvent_impact_blunt;
    FMOD.Studio.EventInstance FMODEventInstance_impact_blunt;

    // если в силу каких-то условий враг должен говорить с игроком
    [HideInInspector]public CQuestDialogueDataBase questDialogue;

    public float defaultHealth;

    // кол-во тиков до автоматического уничтожения
    public int ticksToAutoDestroy;
    [HideInInspector] public int ticksToAutoDestroyDone;

    protected void Awake()
    {
        shortWait = new WaitForSeconds(aiTickRate);
        // запись изначального хп, присуствующего в префабе. 
        defaultHealth = parameters.health;

        InitAwake();
        AfterAwake();
    }

    public virtual void OnEnable()
    {
        // The auto-destroy countdown restarts at its full value each time the object is enabled.
        ticksToAutoDestroyDone = ticksToAutoDestroy;
        StartCoroutine(CoroutinedUpdate());
    }

    public virtual void OnDisable()
    {
        // Stops the tick loop. OnEnable starts a new one.
        StopAllCoroutines();
    }

    protected virtual void InitAwake()
    {
        player = CGameManager.manager.playerObject;
        if (player != null)
        {
            playerInteraction = CGameManager.manager.playerInteraction;
        }

        agent = GetComponent<NavMeshAgent>();
        currentAction = EAIActions.idle;
        
        // An impact sound instance is created only when its event path is set.
        if(FMODEvent_impact_sharp.Length > 0) 
            FMODEventInstance_impact_sharp = RuntimeManager.CreateInstance(FMODEvent_impact_sharp);
        if(FMODEvent_impact_blunt.Length > 0) 
            FMODEventInstance_impact_blunt = RuntimeManager.CreateInstance(FMODEvent_impact_blunt);
    }

    public void PlayImpactSoundSharp()
    {
        FMODEventInstance_impact_sharp.start();
    }
    public void PlayImpactSoundBlunt()
    {
        FMODEventInstance_impact_blunt.start();
    }

    protected virtual void StateMachine()
    {
        // Actions not listed leave currentAction unchanged, so the machine stays in that state.
        switch (currentAction)
        {
            case EAIActions.idle:
                currentAction = ActionIdle();
                break;
            case EAIActions.walk:
                currentAction = ActionWalk();
                break;
            case EAIActions.attack:
                currentAction = ActionAttack();
                break;
            case EAIActions.death:
                currentAction = ActionDeath();
                break;
            case EAIActions.stagger:
                currentAction = ActionStagger();
                break;
            case EAIActions.search:
                currentAction = ActionSearch();
                break;
            case EAIActions.eat:
                currentAction = ActionEat();
                break;
            case EAIActions.speak:
                currentAction = ActionSpeak();
                break;
            default:
                break;
        }
    }

    public IEnumerator CoroutinedUpdate()
    {
        // Each pass waits one tick, runs the machine once, then starts a fresh copy of itself and
        // ends. This keeps one loop running until StopAllCoroutines.
        yield return shortWait;
        StateMachine();
        StartCoroutine(CoroutinedUpdate());
    }
    // "virtual" - переопределяемая функция

    protected virtual EAIActions ActionIdle() { return EAIActions.idle; }
    /// <summary>
    /// These defaults send every action back to idle.
    /// </summary>
    protected virtual EAIActions ActionWalk() { return EAIActions.idle; }
    protected virtual EAIActions ActionAttack() { return EAIActions.idle; }
    protected virtual EAIActions ActionStagger() { return EAIActions.idle; }
    protected virtual EAIActions ActionDeath() { return EAIActions.idle; }
    protected virtual EAIActions ActionSearch() { return EAIActions.idle; }
    protected virtual EAIActions ActionEat() { return EAIActions.idle; }
    protected virtual EAIActions ActionSpeak() { return EAIActions.idle; }

    /// <summary>
    /// Stores the speaking flag and the dialogue to use. Nothing here changes currentAction.
    /// </summary>
    public virtual void InitiateSpeak(bool speak, CQuestDialogueDataBase baseD)
    {
        isSpeaking = speak;
        questDialogue = baseD;
    }
}
