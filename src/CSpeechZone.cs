/*
 * A trigger volume that shows one line when a collider tagged "PlayerWatch" enters it. A plain
 * zone sends textToShow to the game manager's player speech. An NPC zone sends a random entry of
 * textsToShowList to npcSpeech as a shout. The triggered flag blocks repeats; a positive
 * untriggerTimer re-arms the zone after that many seconds, otherwise it fires only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSpeechZone : MonoBehaviour
{
    public string textToShow;
    public List<string> textsToShowList;

    public bool isNPC;

    public CSpeech npcSpeech;
    bool triggered = false;
    CGameManager gameManager;

    public float untriggerTimer;

    void Awake()
    {
        if(GameObject.Find("GAMEMANAGER"))
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "PlayerWatch" && !triggered)
        {
            if(!isNPC){
                gameManager.speechPlayer.ShowText(textToShow, false);
                triggered = true;

                 if(untriggerTimer > 0){
                    StartCoroutine(untrigger(untriggerTimer));
                }
            }
            else{
                // With no npcSpeech assigned, triggered stays false, so the zone reacts again on
                // the next entry.
                if(npcSpeech != null){
                    // The integer Random.Range excludes its upper bound, so the index runs from 0
                    // to Count-1; the list must not be empty.
                    npcSpeech.ShowText(textsToShowList[UnityEngine.Random.Range(0, textsToShowList.Count)], true);
                    triggered = true;
                    if(untriggerTimer > 0){
                        StartCoroutine(untrigger(untriggerTimer));
                    }
                }
            }
        }
    }

    IEnumerator untrigger(float time){
        yield return new WaitForSeconds(time);
        triggered = false;
    }
}
