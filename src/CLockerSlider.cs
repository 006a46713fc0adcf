/*
 * Drives a slider-and-zip lock. While the lock is open, outside code sets slideUP, and the
 * slider's local position and the zip's scale then ease toward slideTo and ZipScaleTo. On arrival
 * the tick sound starts and the state switches to slideDown, which eases both back to slideFrom
 * and ZipScaleFrom at slideSpeed and stops the sound. TryLock succeeds when the slider is within
 * lockDistance of slideToSucessfull: it snaps both objects to their success pose and stops Update
 * from moving them. Reset restores the start pose and clears the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class CLockerSlider : MonoBehaviour
{
    /// <summary>
    /// Largest local-space distance from slideToSucessfull at which TryLock succeeds, separate from
    /// the fixed 0.01 arrival threshold used while sliding.
    /// </summary>
    public float lockDistance = 0.1f;

    public Text debugText1;
    public GameObject sliderObject;
    public GameObject zipObject;
    public Vector3 slideFrom;
    public Vector3 slideTo;
    public Vector3 slideToSucessfull;

    public Vector3 ZipScaleFrom;
    public Vector3 ZipScaleTo;
    public Vector3 ZipScaleToSucessfull;

    public float slideSpeed;

    public bool slideUP = false;
    public bool slideDown = false;
    float lerpTimer = 0;

    public bool locked = false;

    [FMODUnity.EventRef]
    public string FMODEvent_tick;
    private FMOD.Studio.EventInstance FMODEventInstance_tick;

    private void Awake()
    {
        // Only the y of each inspector target is kept, and x and z come from the slider's current
        // local position, so the slide runs along local y alone. Example: slider at (3, 0, 1) with
        // slideTo (0, 5, 0) gives slideTo (3, 5, 1).
        Vector3 cashedVec;
        cashedVec = sliderObject.transform.localPosition;
        cashedVec.y = slideFrom.y;
        slideFrom = cashedVec;
        cashedVec.y = slideTo.y;
        slideTo = cashedVec;
        cashedVec.y = slideToSucessfull.y;
        slideToSucessfull = cashedVec;

        // The zip targets are rebuilt the same way: only their y scale is used, and x and z stay
        // as the zip currently is.
        cashedVec = zipObject.transform.localScale;
        cashedVec.y = ZipScaleFrom.y;
        ZipScaleFrom = cashedVec;
        cashedVec.y = ZipScaleTo.y;
        ZipScaleTo = cashedVec;
        cashedVec.y = ZipScaleToSucessfull.y;
        ZipScaleToSucessfull = cashedVec;

        // The instance is created once here, and every later start or stop first checks isValid on
        // it.
        FMODEventInstance_tick = RuntimeManager.CreateInstance(FMODEvent_tick);
    }
    // Update is called once per frame

    void Update()
    {
        // Once locked, neither phase advances until Reset clears the flag.
        if (locked == false)
        {
            SliderMove();
        }

    }

    void SliderMove()
    {
        if (slideUP)
        {
            if (Vector3.Distance(slideTo, sliderObject.transform.localPosition) < 0.01f)
            {
                slideUP = false;
                slideDown = true;
                lerpTimer = 0;
                if (FMODEventInstance_tick.isValid())
                {
                    FMODEventInstance_tick.start();
                }

            }
            else
            {
                // The upward phase ignores slideSpeed: t grows by deltaTime and each frame lerps
                // from the current value. At 30 fps the first frame covers about 3% of the gap,
                // and after one second t reaches 1 and lands exactly on slideTo.
                lerpTimer += Time.deltaTime;
                Vector3 cachedVec;
                cachedVec = sliderObject.transform.localPosition;
                sliderObject.transform.localPosition = Vector3.Lerp(sliderObject.transform.localPosition, slideTo, lerpTimer);
                zipObject.transform.localScale = Vector3.Lerp(zipObject.transform.localScale, ZipScaleTo, lerpTimer);

            }

        }
        else if (slideDown)
        {
            if (Vector3.Distance(slideFrom, sliderObject.transform.localPosition) < 0.01f)
            {
                slideUP = false;
                slideDown = false;
                lerpTimer = 0;
                if (FMODEventInstance_tick.isValid())
                {
                    FMODEventInstance_tick.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                }

            }
            else
            {
                // The downward phase scales the timer by slideSpeed and eases it with SmoothStep.
                // With slideSpeed 0.5, t reaches 1 after two seconds.
                lerpTimer += Time.deltaTime * slideSpeed;
                Vector3 cachedVec;
                cachedVec = sliderObject.transform.localPosition;
                sliderObject.transform.localPosition = Vector3.Lerp(sliderObject.transform.localPosition, slideFrom, Mathf.SmoothStep(0, 1, lerpTimer));
                zipObject.transform.localScale = Vector3.Lerp(zipObject.transform.localScale, ZipScaleFrom, Mathf.SmoothStep(0, 1, lerpTimer));
            }

        }

    }

    /// <summary>
    /// Returns true at once if already locked. A hit snaps slider and zip to their success pose and
    /// stops both phases and the tick. A miss only stops the tick and leaves any running slide as
    /// it is.
    /// </summary>
    public bool TryLock()
    {
        if (locked)
        {
            return true;
        }

        if (Vector3.Distance(slideToSucessfull, sliderObject.transform.localPosition) < lockDistance)
        {
            locked = true;
            slideUP = false;
            slideDown = false;
            sliderObject.transform.localPosition = slideToSucessfull;
            zipObject.transform.localScale = ZipScaleToSucessfull;
            if (FMODEventInstance_tick.isValid())
            {
                FMODEventInstance_tick.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            }
            return true;
        }

        if (FMODEventInstance_tick.isValid())
        {
            FMODEventInstance_tick.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        return false;
    }

    /// <summary>
    /// Besides restoring the start pose, this clears the lock so Update moves the slider again. The
    /// tick sound instance is not touched.
    /// </summary>
    public void Reset()
    {
        locked = false;
        slideUP = false;
        slideDown = false;
        sliderObject.transform.localPosition = slideFrom;
        zipObject.transform.localScale = ZipScaleFrom;
        lerpTimer = 0;
    }

    /// <summary>
    /// Plays the tick, waits (1 - slideSpeed) / 5 seconds (0.1 s at slideSpeed 0.5), then starts a
    /// fresh copy of itself while slideDown holds. Ticking therefore ends at the first check after
    /// the down phase.
    /// </summary>
    IEnumerator TickSound()
    {
        if (FMODEventInstance_tick.isValid())
        {
            FMODEventInstance_tick.start();
        }

        yield return new WaitForSeconds((1.0f - slideSpeed) / 5.0f);

        if (slideDown)
        {
            StartCoroutine(TickSound());
        }
    }
}
