/*
 * While the Player-tagged collider is inside this trigger, sets the player interaction's
 * techLevelAround to techType. Leaving resets it to none, even if the player is still inside
 * another such zone.
 */
using UnityEngine;

public class CTechTrigger : MonoBehaviour
{
    public EBIItemTechType techType;
    CGameManager gameManager;

    void Awake()
    {
        if(GameObject.Find("GAMEMANAGER"))
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }
    
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player"){
            gameManager.playerInteraction.techLevelAround = techType;
        }
    }
    private void OnTriggerExit(Collider other) {
        if(other.gameObject.tag == "Player"){
           gameManager.playerInteraction.techLevelAround = EBIItemTechType.none;
        }
    }
}
