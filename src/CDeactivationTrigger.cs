/*
 * Polls the watched objects, first after timer seconds and then every second. Once they count as
 * gone, it starts Triggered, which waits delay seconds, sets triggered to stop further polling,
 * and switches both object lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activates and deactivates listed objects after delay, once Check finds the watched objects
/// in the required state.
/// </summary>
public class CDeactivationTrigger : MonoBehaviour {

    public List<GameObject> objectsToWatch;
    public bool needOnlyOne;
    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;
    private bool triggered;
    public float timer = 1f;
    public float delay = 0.1f;
	// Use this for initialization
	void Awake () {
        StartCoroutine(Check(timer));
	}

    /// <summary>
    /// In all-mode an object counts as gone only when it is non-null and inactive, and either has
    /// no CAIBase or has health at or below zero. A null entry therefore blocks triggering. With an
    /// empty watch list, all stays true and Triggered starts after the first wait.
    /// </summary>
    IEnumerator Check(float time)
    {
        yield return new WaitForSeconds(time);
        if (!triggered)
        {
            bool all = true;

            foreach (GameObject go in objectsToWatch)
            {
                CAIBase aibase = null;
                if (go != null)
                {
                    aibase = go.GetComponent<CAIBase>();
                }

                // In one-mode a single null, inactive or zero-health object is enough, and the
                // loop stops at the first such object.
                if (needOnlyOne)
                {
                    if (go == null || !go.activeInHierarchy || (aibase != null && aibase.parameters.health <= 0))
                    {
                        StartCoroutine(Triggered());
                        all = false;
                        StartCoroutine(Check(1f));
                        break;
                    }
                   
                }

                if (go == null || go.activeInHierarchy || (aibase != null && aibase.parameters.health > 0))
                {
                    all = false;
                }
               
            }
            if (all)
            {
                StartCoroutine(Triggered());
            }
            else
            {
                StartCoroutine(Check(1f));
            }
        }
    }

    /// <summary>
    /// triggered is set only after the delay, so polling keeps running until then.
    /// </summary>
    IEnumerator Triggered()
    {
        yield return new WaitForSeconds(delay);
        triggered = true;
        // Activation runs before deactivation, so an object that is in both lists ends up
        // inactive.
        foreach (GameObject go in objectsToActivate)
        {
            go.SetActive(true);
        }
        foreach (GameObject go1 in objectsToDeactivate)
        {
            go1.SetActive(false);
        }
    }



}
