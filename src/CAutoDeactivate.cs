/*
 * Each time the object is enabled, a coroutine waits timer seconds, then activates and deactivates
 * the listed objects and, if deactivateSelf is set, disables its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CAutoDeactivate : MonoBehaviour
{
	public float timer;
	public List<GameObject> objectsToActivate; 
	public List<GameObject> objectsToDeactivate;
	public bool deactivateSelf=true;

	void OnEnable ()
	{
		StartCoroutine (TimerC (timer));
	}

	IEnumerator TimerC (float time)
	{
		yield return new WaitForSeconds (time);

		foreach (GameObject go in objectsToActivate)
		{
			go.SetActive (true);
		}

		foreach (GameObject go in objectsToDeactivate)
		{
			go.SetActive (false);
		}


		if (deactivateSelf)
		{
			gameObject.SetActive (false);
		}
	}
}
