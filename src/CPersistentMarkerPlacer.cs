/*
 * Places a map marker for this world object and reveals it on the map at once, or, when discovery
 * is required and not yet recorded in parameters, once the player comes within discoverRange. The
 * discovered flag in parameters keeps the reveal, so later enables reveal immediately, and
 * disabling stops the distance polling.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CPersistentMarkerPlacer : CWorldObjectBase
{
    public int markerId;
    public int revealId;
    private GameObject marker;

    public bool needToBeDiscovered = false;

    public float discoverRange = 10.0f;

    public override void AfterAwake()
    {
        // The third argument is true when the marker needs no discovery.
        marker=CGameManager.manager.world.addMarker(markerId, gameObject, !needToBeDiscovered, revealId);
        if (needToBeDiscovered == false || parameters.boolVarible01 == true)
        {
            CGameManager.manager.mapDrawer.RevealMarker(revealId);
            needToBeDiscovered=false;
        }
        else
            StartCoroutine(CheckForPlayerAround());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        if (parameters.destroyNeeded)
        {
            gameObject.SetActive(false);
            return;
        }

        AfterAwake();

        if (needToBeDiscovered && !parameters.boolVarible01)
        {
            StartCoroutine(CheckForPlayerAround());
        }
        else
        {
            CGameManager.manager.mapDrawer.RevealMarker(revealId);
            needToBeDiscovered = false;
        }
    }

    public void UpdatemarkerState()
    {
        if (needToBeDiscovered == false || parameters.boolVarible01 == true)
        {
            CGameManager.manager.mapDrawer.RevealMarker(revealId);
            needToBeDiscovered = false;
        }
    }

    public void SetMarkerText(string text)
    {
        if (marker != null)
        {
            // Any failure reaching a Text on the marker's first child is swallowed and the text
            // stays unchanged.
            try
            {
                Text markerText = marker.transform.GetChild(0).GetComponent<Text>();
                markerText.text = text;
            }
            catch (Exception)
            {

            }
        }
    }

    private IEnumerator CheckForPlayerAround()
    {
        // Polls every two seconds by starting a new coroutine after each wait; with range 10, a
        // player 12 units away keeps it polling.
        if(Vector3.Distance(CGameManager.manager.playerObject.transform.position, gameObject.transform.position) > discoverRange)
        {
            yield return new WaitForSeconds(2.0f);
            StartCoroutine(CheckForPlayerAround());
        }
        else
        {
            CGameManager.manager.mapDrawer.RevealMarker(revealId);
            needToBeDiscovered = false;
            // Storing discovery in parameters makes later enables and UpdatemarkerState reveal
            // directly.
            parameters.boolVarible01 = true;

            yield return null;
        }
    }
}
