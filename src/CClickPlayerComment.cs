/*
 * Shows a message through the player's speech on click, then ignores further clicks for two
 * seconds through the locked flag. OnMouseDown works at any range, while MouseClick only responds
 * within distance of the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CClickPlayerComment : MonoBehaviour {
	CGameManager gameManager;
	public string message;
	public bool locked;
	public float distance = 5;

void Awake()
{
		GameObject go = GameObject.Find("GAMEMANAGER");
		if (go) 
		{
			gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
		}

}

	void OnMouseDown()
	{
		if (!locked)
		{
			gameManager.speechPlayer.ShowText(message,false);
			locked = true;
			StartCoroutine(Wait());
		}
	}

	void MouseClick()
	{
		if (!locked && Vector3.Distance(CGameManager.manager.playerObjectTransform.position,transform.position)<distance)
		{
			gameManager.speechPlayer.ShowText(message,false);
			locked = true;
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait()
	{
		
		yield return new WaitForSeconds(2);
		locked = false;
	}
}
