/*
 * Enabling switches the listed objects on one at a time, each after a short wait, while disabling
 * switches them all off immediately.
 */
using System.Collections;
using UnityEngine;

public class CMonumentCoroutinedActivation : MonoBehaviour
{
    public GameObject[] objects;

    private WaitForSeconds shortWait = new WaitForSeconds(0.01f);

    void OnDisable()
    {
        foreach (var current in objects)
        {
            if(current)
                current.SetActive(false);
        }
    }

    void OnEnable()
    {
        StartCoroutine(ActivationCoroutine(true));
    }

    IEnumerator ActivationCoroutine(bool activate)
    {
        foreach (var current in objects)
        {
            // Waiting before each object means even the first one appears only after a delay.
            yield return shortWait;

            if(current)
                current.SetActive(activate);
        }
    }
}
