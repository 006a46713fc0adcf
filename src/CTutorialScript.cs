/*
 * Tracks one tutorial prompt at a time. TutorialMovement and TutorialAttack set the current action
 * and fire the matching animator trigger. MovementStarted and FullMeleeAttackStarted return it to
 * none only while their own step is active. Completing the attack step toggles the configured
 * objects and stores TutorialDone = 1 in PlayerPrefs, which OnEnable reads to show the skip button
 * on later runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTutorialScript : MonoBehaviour
{
    public ETutorialScriptAction action;
    public GameObject skipButton;
    public Animator tutorialAnimator;

    public List<GameObject> objectsToActivateOnAttack;
    public List<GameObject> objectsToDeactivateOnAttack;

    public void OnEnable() {
        if(PlayerPrefs.GetInt("TutorialDone", 0) == 0)
            skipButton.SetActive(false);
        else
            skipButton.SetActive(true);
    }

    public void TutorialMovement(){
        tutorialAnimator.SetTrigger("Movement");
        action = ETutorialScriptAction.movement;
    }
    public void TutorialAttack(){
        tutorialAnimator.SetTrigger("Attack");
        action = ETutorialScriptAction.attack;
    }

    public void MovementStarted(){
        // Calls outside the movement step are ignored, so moving before the prompt appears does
        // not end it.
        if(action == ETutorialScriptAction.movement){
            tutorialAnimator.SetTrigger("None");
            action = ETutorialScriptAction.none;
        }
    }    public void FullMeleeAttackStarted(){
        if(action == ETutorialScriptAction.attack){
            tutorialAnimator.SetTrigger("None");
            action = ETutorialScriptAction.none;

            foreach(GameObject g in objectsToActivateOnAttack){
                g.SetActive(true);
            }
            foreach(GameObject g in objectsToDeactivateOnAttack){
                g.SetActive(false);
            }

            // Stored in PlayerPrefs, so the flag outlives the session and OnEnable shows the skip
            // button from then on.
            PlayerPrefs.SetInt("TutorialDone", 1);

        }
    }
}
