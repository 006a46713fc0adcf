/*
 * Base for quest scripts: Awake finds the game manager by object name, and StartScript launches
 * the overridable coroutine, which here only waits for the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CQuestBaseScript : MonoBehaviour
{
    [HideInInspector]
    public CGameManager gameManager;
    private void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    public void StartScript()
    {
        StartCoroutine(StartScriptCoroutine());
    }

    public virtual IEnumerator StartScriptCoroutine()
    {
        yield return new WaitForEndOfFrame();
    }
}
