/*
 * Spreads and receives gameplay sounds. EmitSound raises this object's volume, and half a second
 * later every AI_SoundSystem collider on the SoundsGameplay layer within a radius equal to that
 * volume gets HearSoundFrom. A listener reacts only to sounds at least as loud as the loudest it
 * remembers. The emitted volume and the remembered loudness both drop to zero after fadeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_SoundSystem : MonoBehaviour
{
    [Header("События:")]
    public MyVector3Event eventNewSoundDetected;

    public float fadeTime;
    public float volume;
    public CWorldObjectBase worldObject;
    private int soundsLayer;

    private CWorldObjectBase loudestEmmiterAround;
    private float loudestEmmiterVolume;
    private Coroutine hearFadeRoutine;

    public void Start()
    {
        soundsLayer = LayerMask.GetMask("SoundsGameplay");

    }

    public void HearSoundFrom(CWorldObjectBase wobj, float vol)
    {
        // Equal volumes also pass, so a repeated sound of the same loudness fires the event again
        // and restarts the fade.
        if (loudestEmmiterVolume <= vol)
        {
            loudestEmmiterVolume = vol;
            loudestEmmiterAround = wobj;
            // Обьект реагирует на звук
            eventNewSoundDetected.Invoke(wobj.transform.position);

            // Начинаем затухание воспринятого звука
            if (hearFadeRoutine != null) StopCoroutine(hearFadeRoutine);
            hearFadeRoutine = StartCoroutine(HearFade());
        }
    }

    public void EmitSound(float s)
    {
        // Quieter sounds are ignored while a louder one is still active.
        if (volume < s)
        {
            volume = s;
            StopAllCoroutines();

            StartCoroutine(InformOtherSoundSystems(volume));
            StartCoroutine(SoundFade());
        }
    }

    private IEnumerator InformOtherSoundSystems(float range)
    {
        yield return new WaitForSeconds(0.5f);

        Collider[] allOverlappingColliders = Physics.OverlapSphere(transform.position, range, soundsLayer);
        for (int i = 0; i < allOverlappingColliders.Length; i++)
        {
            var c = allOverlappingColliders[i];
            var snd = c.GetComponent<AI_SoundSystem>();
            if (snd)
            {
                snd.HearSoundFrom(worldObject, volume);
            }
        }
    }

    private IEnumerator SoundFade()
    {
        yield return new WaitForSeconds(fadeTime);
        volume = 0;
    }

    private IEnumerator HearFade()
    {
        yield return new WaitForSeconds(fadeTime);
        loudestEmmiterVolume = 0;
    }
}
