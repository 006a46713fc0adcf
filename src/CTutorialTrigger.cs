/*
 * Fires eventToDo once, delay seconds after the first collider of any tag enters, and can destroy
 * its own GameObject afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CTutorialTrigger : MonoBehaviour
{
    public UnityEvent eventToDo;
    public bool destroySelf;

    public float delay;

    bool triggered = false;
    private void OnTriggerEnter(Collider other) {
        if(triggered)
            return;
        // Set before the coroutine starts, so entries during the delay are ignored as well.
        triggered = true;
        StartCoroutine(ActivateCor());
    }

    IEnumerator ActivateCor(){
        yield return new WaitForSeconds(delay);
        eventToDo.Invoke();
        if(destroySelf)
            Destroy(this.gameObject);
    }
}
