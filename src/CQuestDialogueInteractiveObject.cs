/*
 * Serializable pairing of an object ID with a scene object for dialogue commands.
 */
using UnityEngine;

[System.Serializable]
public class CQuestDialogueInteractiveObject {
	public int objectID;
	public string description;
	public GameObject worldObject;
}
