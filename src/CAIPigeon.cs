/*
 * Runs a pigeon as a timer-ticked state machine. It starts airborne with its model hidden at
 * flyingPosition, lands at random, idles on the ground, and flies off when the player is close, is
 * loud nearby, or damages it. The root transform never moves and only gets a random yaw. Landing
 * and take-off are done by MoveObject, which lerps the graphic model's local position between
 * flyingPosition and the ground. Because states change only on ticks, ActionFlyAway and
 * ActionFlyDown check the height the coroutine has reached so far.
 */
using System.Collections;
using UnityEngine;
using FMODUnity;

public class CAIPigeon : CWorldObjectBase
{
    public float aiTickRate = 1;
    private float timer;
    /// <summary>
    /// Counted down by aiTickRate on each tick, so with aiTickRate 1 a value of 5 lasts about five
    /// ticks before a landing or eating roll.
    /// </summary>
    private float flydownTimer =5;

    public GameObject graphicModel;
    public Animator animController;

    private EAIPigeonActions currentAction;
    /// <summary>
    /// Countdown to the next tick. It starts at 0, so the first Update ticks at once.
    /// </summary>
    protected float _aiTickRate;

    public Vector3 flyingPosition;
    private Vector3 pos;
    [EventRef]
    public string FMODEvent_fly_away_sound;
    private FMOD.Studio.EventInstance FMODEventInstance_fly_away_sound;

    private void OnEnable()
    {
        transform.rotation = Quaternion.Euler(0, Random.Range(-180f, 180f), 0);
    }
    private void Awake()
    {
        // The pigeon begins in the air, with its model placed at flyingPosition and hidden until
        // it lands.
        currentAction = EAIPigeonActions.flying;

        pos = graphicModel.transform.localPosition;
        pos.y = flyingPosition.y;
        pos.x = flyingPosition.x;
        pos.z = flyingPosition.z;
        graphicModel.transform.localPosition = pos;
        animController.SetTrigger("FlyAway");
        graphicModel.SetActive(false);
        transform.rotation = Quaternion.Euler(0, Random.Range(-180f, 180f), 0);
        timer = flydownTimer;

        FMODEventInstance_fly_away_sound = RuntimeManager.CreateInstance(FMODEvent_fly_away_sound);
    }
    private void Update()
    {
        StateMachine();
    }

    void StateMachine()
    {
        _aiTickRate -= Time.deltaTime;
        if (_aiTickRate < 0)
        {
            _aiTickRate = aiTickRate;
            switch (currentAction)
            {
                case EAIPigeonActions.idle:
                    currentAction = ActionIdle();
                    break;
                case EAIPigeonActions.eat:
                    currentAction = ActionEat();
                    break;
                case EAIPigeonActions.flyaway:
                    currentAction = ActionFlyAway();
                    break;
                case EAIPigeonActions.death:
                    currentAction = ActionDeath();
                    break;
                case EAIPigeonActions.flydown:
                    currentAction = ActionFlyDown();
                    break;
                case EAIPigeonActions.flying:
                    currentAction = ActionFlying();
                    break;
            }
        }
    }

    EAIPigeonActions ActionIdle()
    {
        // With timer 5 and aiTickRate 1, the roll first happens on the sixth tick, when the timer
        // reaches -1.
        timer -= aiTickRate;
        if (timer < 0)
        {
            // Random.Range with integers never returns 10, so 6 to 9 win, a 40% chance. A win does
            // not reset the timer, so every later tick rolls again.
            if (Random.Range(0, 10) > 5)
            {
                animController.SetTrigger("Eat");
            }
            else
                timer = flydownTimer;
        }

        if (CheckIfPlayerNear())
        {
            // The model is tilted for take-off. Its horizontal offset is mirrored, so it leaves
            // toward the opposite side at flight height.
            graphicModel.transform.localRotation = Quaternion.Euler(0, 0, 50);

            pos = graphicModel.transform.localPosition;
            pos.y = flyingPosition.y;
            pos.x = -flyingPosition.x;
            pos.z = -flyingPosition.z;
            StartCoroutine(MoveObject(graphicModel.transform, graphicModel.transform.localPosition, pos, 1f));
            graphicModel.SetActive(true);
            animController.SetTrigger("FlyAway");
            return EAIPigeonActions.flyaway;
        }
        return EAIPigeonActions.idle;
    }

    EAIPigeonActions ActionEat()
    {
        return EAIPigeonActions.eat;
    }

    EAIPigeonActions ActionFlyAway()
    {
        // Lerp clamps its factor, so the coroutine ends exactly at flyingPosition.y and this check
        // passes once it finishes.
        if (graphicModel.transform.localPosition.y >= flyingPosition.y)
        {
            graphicModel.transform.localRotation = Quaternion.Euler(0, 0, 80);
            transform.rotation = Quaternion.Euler(0, Random.Range(-180f, 180f), 0);
            graphicModel.SetActive(false);
            return EAIPigeonActions.flying;
        }

        return EAIPigeonActions.flyaway;
    }

    EAIPigeonActions ActionDeath()
    {
        return EAIPigeonActions.death;
    }

    EAIPigeonActions ActionFlyDown()
    {
        if (graphicModel.transform.localPosition.y < 0.1)
        {
            graphicModel.transform.localRotation = Quaternion.Euler(0, 0, -0);
            animController.SetTrigger("ToIdle");
            FMODEventInstance_fly_away_sound.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_fly_away_sound.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Fly_away_sound);
            return EAIPigeonActions.idle;
        }
        return EAIPigeonActions.flydown;
    }

    EAIPigeonActions ActionFlying()
    {
        // Same 40% roll as in idle; a loss restarts the countdown.
        timer -= aiTickRate;
        if (timer < 0)
        {
            if (Random.Range(0, 10) > 5)
            {
                transform.rotation = Quaternion.Euler(0, Random.Range(-180f, 180f), 0);
                graphicModel.transform.localRotation = Quaternion.Euler(0, 0, -60);

                // The landing target has zero height and its horizontal offset reduced by
                // flyingPosition; from Awake's placement at flyingPosition this gives the local
                // origin.
                pos = graphicModel.transform.localPosition;
                pos.y = 0;
                pos.x = pos.x - flyingPosition.x;
                pos.z = pos.z - flyingPosition.z;
                StartCoroutine(MoveObject(graphicModel.transform, graphicModel.transform.localPosition, pos, 1f));
                graphicModel.SetActive(true);
                return EAIPigeonActions.flydown;
            }
            else
                timer = flydownTimer;
        }
        return EAIPigeonActions.flying;
    }

    /// <summary>
    /// rate is 1/time, so with time 1 the factor reaches 1 after about one second of frames. An
    /// overshoot on the last frame is clamped by Lerp.
    /// </summary>
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        var rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }

    /// <summary>
    /// Three distance bands: under 4 always, under 8 if noise exceeds 10, under 14 if it exceeds
    /// 25. For example, noise 12 at 6 units returns true, and at 10 units returns false.
    /// </summary>
    private bool CheckIfPlayerNear()
    {
        if (Vector3.Distance(graphicModel.transform.position, CGameManager.manager.playerObject.transform.position) < 4 || (CGameManager.manager.playerInteraction.noiseLevel > 10 && Vector3.Distance(graphicModel.transform.position, CGameManager.manager.playerObject.transform.position) < 8) || (CGameManager.manager.playerInteraction.noiseLevel > 25 && Vector3.Distance(graphicModel.transform.position, CGameManager.manager.playerObject.transform.position) < 14))
        {
            // The fly-away sound is played here, so each true result is already audible before the
            // take-off starts.
            FMODEventInstance_fly_away_sound.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_fly_away_sound.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Fly_away_sound);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forces the same take-off as a nearby player from any state. It sets currentAction directly,
    /// so the next tick runs ActionFlyAway.
    /// </summary>
    public void TakeDamage(CDamage damage)
    {
        graphicModel.transform.localRotation = Quaternion.Euler(0, 0, 50);
        pos = graphicModel.transform.localPosition;
        pos.y = flyingPosition.y;
        pos.x = -flyingPosition.x;
        pos.z = -flyingPosition.z;
        StartCoroutine(MoveObject(graphicModel.transform, graphicModel.transform.localPosition, pos, 1f));
        graphicModel.SetActive(true);
        animController.SetTrigger("FlyAway");

        FMODEventInstance_fly_away_sound.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
        FMODEventInstance_fly_away_sound.start();
        Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Fly_away_sound);

        currentAction = EAIPigeonActions.flyaway;
    }
}
