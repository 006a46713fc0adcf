/*
 * When the player enters, shows the localized territoryText in the game manager's territory
 * banner, then ignores further entries for 60 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTerritoryTrigger : MonoBehaviour
{
    CGameManager gameManager;
    bool deactivated = false;
    public string territoryText;

    void Awake()
    {
        // The Inspector value is a localization key; from Awake on, the field holds the display
        // text itself.
        territoryText = LocalizationText.GetLocalizeTextByKey(territoryText);

        if(GameObject.Find("GAMEMANAGER"))
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    private void OnTriggerEnter(Collider other) {
        if(!deactivated && other.gameObject.tag == "Player"){
            gameManager.territoryTextText.text = territoryText;
            gameManager.territoryTextObject.SetActive(true);

            StartCoroutine(Deactivated(60));
        }
    }

    /// <summary>
    /// The flag is set before the wait, so entries during those seconds neither show the banner
    /// again nor start another timer.
    /// </summary>
    IEnumerator Deactivated(float timer){
        deactivated = true;

        yield return new WaitForSeconds(timer);

        deactivated = false;
    }
}
