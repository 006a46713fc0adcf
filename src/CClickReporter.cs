/*
 * On MouseClick, with or without a position, sends ClickReporter with this component's name string
 * to reportTo, which defaults to the game manager's player object.
 */
using UnityEngine;

public class CClickReporter : MonoBehaviour {
public GameObject reportTo;
	public string name;

public void Awake()
{
	if (!reportTo) 
	{
		reportTo = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>().playerObject;
	}
}

	void OnMouseDown()
	{
	}
	void MouseClick()
	{
		reportTo.SendMessage("ClickReporter",name);
	}
	void MouseClick(Vector3 pos)
	{
		reportTo.SendMessage("ClickReporter",name);
	}
}
