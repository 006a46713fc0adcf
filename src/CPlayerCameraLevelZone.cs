/*
 * Sets the smooth camera's high mode while an object tagged Player is inside this trigger and
 * clears it on exit.
 */
using UnityEngine;

public class CPlayerCameraLevelZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            CGameManager.manager.smoothCamera.isHigh = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CGameManager.manager.smoothCamera.isHigh = false;
        }
    }
}
