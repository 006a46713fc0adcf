/*
 * Shows a speech bubble for a localization key and hides it again three seconds later. ShowText
 * writes the localized text into whichever text components are assigned, activates
 * speechController, sets the animator's Shout flag and starts AutoHide. When lookAtCam is set,
 * Facing runs alongside and keeps turning the bubble toward the camera for as long as
 * alreadyRunning is true. Awake caches the game manager, which Facing reads for the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CSpeech : MonoBehaviour
{
    public GameObject speechController;
    public Animator speechAnimator;
    public Text speechText;
    public TextMeshProUGUI speechTextPro;
    /// <summary>
    /// True from the start of AutoHide until it hides the bubble; Facing reschedules itself only
    /// while this holds.
    /// </summary>
    bool alreadyRunning = false;
    public bool lookAtCam = false;

    CGameManager gameManager;

    void Awake()
    {
        if(GameObject.Find("GAMEMANAGER"))
            gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    public void ShowText(string text, bool shout = false){

        Debug.Log(111111111111 + "text==============="+ text);
        TextScale(text.Length);

        if(speechText){
            speechText.text = LocalizationText.GetLocalizeTextByKey(text);
        }
        if(speechTextPro){
            speechTextPro.text = LocalizationText.GetLocalizeTextByKey(text);
        }
        speechController.SetActive(true);

        if(speechAnimator)
            speechAnimator.SetBool("Shout", shout);

        // Stopping every coroutine cancels the earlier AutoHide and Facing, so an old timer cannot
        // hide the new text early; the new AutoHide sets the flag again and restarts the full 3
        // seconds.
        if (alreadyRunning)
        {
            StopAllCoroutines();
            speechController.SetActive(true);
            if(lookAtCam)
                StartCoroutine(Facing(0.01f)); 

            StartCoroutine(AutoHide(3));
        }
        else
        {
            if(lookAtCam)
                StartCoroutine(Facing(0.01f)); 
            
            StartCoroutine(AutoHide(3));
        }
    }

    void TextScale(int length){
        
    }

    private IEnumerator AutoHide(float time){
        alreadyRunning = true;
        yield return new WaitForSeconds(time);
        speechController.SetActive(false);
        alreadyRunning = false;
    }

    /// <summary>
    /// Aligns this transform's forward and up with the camera's, so the bubble faces the same way
    /// the camera looks, then repeats every time seconds; the chain stops at the first check after
    /// AutoHide clears alreadyRunning.
    /// </summary>
    private IEnumerator Facing(float time){
        if(lookAtCam)
            this.transform.LookAt(this.transform.position + gameManager.playerCamera.transform.rotation * Vector3.forward,
                gameManager.playerCamera.transform.rotation * Vector3.up);

        yield return new WaitForSeconds(time);
        if(alreadyRunning)
            StartCoroutine(Facing(time));
    }
}
