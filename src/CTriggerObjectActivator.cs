/*
 * Each time the player enters the trigger, waits timer seconds, then activates objectsToActivate
 * and deactivates objectsToDeactivate. Repeated entries each start their own delayed run.
 * Deactivation comes last, so an object in both lists ends up inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTriggerObjectActivator : MonoBehaviour
{
    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;

    public float timer;
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player"){
           StartCoroutine(StartTimer(timer));
        }
    }

    IEnumerator StartTimer(float time){
        yield return new WaitForSeconds(time);

        foreach(GameObject g in objectsToActivate){
            g.SetActive(true);
        }
        foreach(GameObject g in objectsToDeactivate){
            g.SetActive(false);
        }
    }
}
