/*
 * Scales its object uniformly from growScaleFrom up to growScaleTo over time, then switches the
 * renderer's material color to blinkColor for 0.05 seconds and back. Growth starts whenever the
 * object is enabled or StartGrow is called. With growImmidiate set, enabling jumps straight to the
 * end scale and skips the blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowGrower : MonoBehaviour
{
    public float        growScaleFrom;
    public float        growScaleTo;
    public float        growSpeed;
    public bool         growImmidiate;
    public Renderer     growRenderer;

    /// <summary>
    /// Current uniform scale factor while growing; it is written by Grow, not set by hand.
    /// </summary>
    [HideInInspector]
    public float        growCurrent;

    Color               defaultColor;
    public Color        blinkColor;

    void Awake()
    {
        // Caches the material's starting color so that GrowBlink can restore it.
        defaultColor = growRenderer.material.GetColor("_Color");
    }

    public void StartGrow()
    {
        transform.localScale = new Vector3(growScaleFrom, growScaleFrom, growScaleFrom);
        StartCoroutine(Grow());
    }

    public void OnEnable()
    {
        transform.localScale = new Vector3(growScaleFrom, growScaleFrom, growScaleFrom);
        if (!growImmidiate)
        {
            StartCoroutine(Grow());
        }
        else
        {
            transform.localScale = new Vector3(growScaleTo, growScaleTo, growScaleTo);
        }
    }
    
    IEnumerator Grow()
    {
        growCurrent = growScaleFrom;

        // Scale rises by growSpeed per second and the last step can pass the target. From 1 to 2
        // at speed 3 with 0.4 s frames, the scale goes 1, then 2.2, then stops.
        while (growCurrent < growScaleTo)
        {
            growCurrent += Time.deltaTime*growSpeed;
            transform.localScale = new Vector3(growCurrent, growCurrent, growCurrent);
            yield return null;
        }

        StartCoroutine(GrowBlink());
    }

    IEnumerator GrowBlink()
    {
        growRenderer.material.SetColor("_Color", blinkColor);
        yield return new WaitForSeconds(0.05f);
        growRenderer.material.SetColor("_Color", defaultColor);
    }
}
