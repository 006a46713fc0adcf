/*
 * Switches off this object's Animator delay seconds after Start, using a coroutine started there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CDeactivateAnimator : MonoBehaviour {

    public float delay;
    private Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        StartCoroutine(ActivateCor());
    }

    IEnumerator ActivateCor()
    {
        yield return new WaitForSeconds(delay);
        anim.enabled = false;
    }
}
