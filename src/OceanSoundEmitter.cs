/*
 * Plays a water sound at this object's position, both through an FMOD Studio event instance and
 * through the game's point sound manager. Start creates the instance and either plays it at once
 * or, when needRestart is set, delays playback through the SoundRestart coroutine. That coroutine
 * reschedules itself after a random wait when needRandomRestart is set. OnEnable repeats the same
 * choice on later enables, and OnDisable cancels pending restarts.
 */
using System.Collections;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class OceanSoundEmitter : MonoBehaviour
{
    [EventRef] public string FMODEvent_emb_water;
    [HideInInspector] public CGameManager gameManager;
    private EventInstance FMODEventInstance_emb_water;
    public bool needRestart, needRandomRestart;
    public float restartTimer, playerMaxDistance;

    private void Awake()
    {
        // The scene needs an object named GAMEMANAGER that carries a CGameManager component.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    private void Start()
    {
        FMODEventInstance_emb_water = RuntimeManager.CreateInstance(FMODEvent_emb_water);
        // The position is taken once here, so the event stays where the object was at this call.
        FMODEventInstance_emb_water.set3DAttributes(gameObject.To3DAttributes());
        if (needRestart)
        {
            // With float bounds, Random.Range gives a wait between 1 and restartTimer seconds. A
            // fixed restart plays only once, after restartTimer seconds.
            if (needRandomRestart)
                StartCoroutine(SoundRestart(Random.Range(1, restartTimer)));
            else
                StartCoroutine(SoundRestart(restartTimer));
        }
        else
        {
            FMODEventInstance_emb_water.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position,
                Game.GlobalComponent.TypeOfSound.Emb_water);
        }
    }

    private IEnumerator SoundRestart(float wait)
    {
        yield return new WaitForSeconds(wait);
        FMODEventInstance_emb_water.start();
        Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position,
            Game.GlobalComponent.TypeOfSound.Emb_water);
        // Only random mode keeps rescheduling, drawing a new wait each time.
        if (needRandomRestart)
            StartCoroutine(SoundRestart(Random.Range(1, restartTimer)));
    }

    private void OnEnable()
    {
        // On the first enable, OnEnable runs before Start, so the instance is not yet valid and
        // Start handles playback. Later re-enables start it here.
        if (!FMODEventInstance_emb_water.isValid())
            return;
        FMODEventInstance_emb_water.set3DAttributes(gameObject.To3DAttributes());
        if (needRestart)
        {
            if (needRandomRestart)
                StartCoroutine(SoundRestart(Random.Range(1, restartTimer)));
            else
                StartCoroutine(SoundRestart(restartTimer));
        }
        else
        {
            FMODEventInstance_emb_water.start();
            Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position,
                Game.GlobalComponent.TypeOfSound.Emb_water);
        }
    }

    private void OnDisable()
    {
        // Cancels any pending SoundRestart, so a disabled object schedules no further playback.
        StopAllCoroutines();
    }
}
