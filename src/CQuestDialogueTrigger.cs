/*
 * Opens the linked NPC dialogue from MouseClick. Awake caches an optional renderer, the
 * Player-tagged object and the hover listener on CanvasPlayer.
 */
using UnityEngine;

public class CQuestDialogueTrigger : MonoBehaviour {

	public CQuestDialogueDataBase questDialogue;
	public GameObject materialObject;
	public Color colorFrom;
    public Color colorTo;
	Renderer rend;
    GameObject player;
	MyUIHoverListener uiListener;

	void Awake () {
		if (materialObject) {
			rend = materialObject.GetComponent<Renderer> ();
		}
        player = GameObject.FindGameObjectWithTag("Player");
		uiListener = GameObject.Find ("CanvasPlayer").GetComponent<MyUIHoverListener> ();
	}

	void MouseClick () {
		// Acts only within 5 world units of the player; because ShowDialogue toggles, a second
		// click in range closes the panel.
		if (Vector3.Distance (CGameManager.manager.playerObjectTransform.position, transform.position) < 5) {
			questDialogue.ShowDialogue ();
		}
	}

    private void OnMouseDown()
    {
    }
}
