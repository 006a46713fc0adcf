/*
 * Loads the scene named sceneName, replacing the current scenes, timer seconds after the object
 * awakes; the default is 4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CChangeRoomAfterTime : MonoBehaviour {

public string sceneName;
	public float timer=4;

	void Awake ()
	{
		StartCoroutine(LevelStartScript());
		
	}

	IEnumerator LevelStartScript()
	{
		yield return new WaitForSeconds(timer);
		SceneManager.LoadScene( sceneName,LoadSceneMode.Single);
	}
}
