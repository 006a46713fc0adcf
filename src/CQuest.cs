/*
 * Serializable quest record; questScriptSpawnedObject holds the instance spawned from the
 * questScript prefab at runtime.
 */
using UnityEngine;

[System.Serializable]
public class CQuest
{
    public int id;
    public string name;
    public string description;
    public EQuestType type;
    public bool rewardOnGo;
    public int markerToReveal;
    public BIItem[] neededItems;
    public CQuestBaseScript questScript;
    [HideInInspector]
    public CQuestBaseScript questScriptSpawnedObject;
}
