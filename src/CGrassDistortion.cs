/*
 * A trigger entry sets the material's _Speed to 200 and, one second later, back to 20; swayed
 * blocks new triggers during that second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CGrassDistortion : MonoBehaviour
{
    public Renderer rend;

    public bool swayed = false;

    private void OnTriggerEnter(Collider other)
    {
        if (swayed) return;
        swayed = true;


        rend.material.SetInt("_Speed", 200);
        StartCoroutine(Swaying());


    }

    private IEnumerator Swaying()
    {
        yield return new WaitForSeconds(1f);
        rend.material.SetInt("_Speed", 20);
        swayed = false;
    }
}
