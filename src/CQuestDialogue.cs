/*
 * Loads a quest JSON text asset from Resources by path and parses it into quest with JsonUtility.
 * A missing asset is logged and leaves quest as it was.
 */
using UnityEngine;

public class CQuestDialogue
{
    public JSONQuestData quest;
    
    public void LoadFromJson(string json)
    {

        TextAsset targetFile1 = Resources.Load(json) as TextAsset;
        if (targetFile1 == null)
        {
            Debug.LogError("cannot load resource file:" + json);
            return;
        }
        string jsonString = targetFile1.ToString();

        if (quest == null)
        {
            quest = JsonUtility.FromJson<JSONQuestData>(jsonString);
        }
        else
        {
            quest = JsonUtility.FromJson<JSONQuestData>(jsonString);
        }
    }
    
}
