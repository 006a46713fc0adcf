/*
 * Registers a world marker for this object in Awake; SetMarkerText writes to the Text on the
 * marker's first child and ignores any failure.
 */
using UnityEngine;

public class CSimpleMarkerPlacer : MonoBehaviour {

	public int markerId;
	public int markerRevealId;

	CGameManager gameManager;
	GameObject marker;

	void Awake () {
		gameManager = GameObject.Find ("GAMEMANAGER").GetComponent<CGameManager> ();
		marker = gameManager.world.addMarker (markerId, this.gameObject, true, markerRevealId);
	}

	public void SetMarkerText (string text) {
		if (marker != null) {
			try{
				marker.transform.GetChild(0).GetComponent<UnityEngine.UI.Text> ().text = text;
			}catch (System.Exception) {
			}
		}
	}
}
