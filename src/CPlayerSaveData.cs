using System;

/// <summary>
/// What the slot's player file ({slot}-quick_Player.zip) holds: the player's stats, the contents of the inventory
/// containers as id and count (as chests keep theirs) and the quests.
/// </summary>
[Serializable]
public class CPlayerSaveData
{
    public float healthCurrent;
    public float foodCurrent;
    public float waterCurrent;
    public float armorCurrent;

    public BIITemShort[] backpack;
    public BIITemShort[] quickbar;
    public BIITemShort[] quickbarTool;
    public BIITemShort[] quest;
    public BIITemShort[] head;
    public BIITemShort[] torso;
    public BIITemShort[] foot;
    public BIITemShort[] recepies;

    /// <summary>
    /// Active quest ids with the count left on their first needed item (kill and place quests count it down), or -1.
    /// </summary>
    public int[] questsActive;
    public int[] questsActiveLeft;
    public int[] questsDone;
}
