/*
 * Serializable snapshot of the player's four inventory item arrays plus active and completed quest
 * lists.
 */
using System.Collections.Generic;

[System.Serializable]
public class CPLayerJSON
{
    public BIItem[] inventoryBackpack;
    public BIItem[] inventoryQuickbar;
    public BIItem[] inventoryRecepies;
    public BIItem[] inventoryQuest;

    public List<CQuest> questsActive;
    public List<CQuest> questsDone;
}
