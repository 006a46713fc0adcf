/*
 * Serializable recipe entry for the furnace: ids and counts are set in the inspector, and the
 * hidden itemFrom and itemTo items are filled from them by CFurnace.AfterAwake.
 */
using UnityEngine;

[System.Serializable]
public class CFurnaceCookPair
{
    public int itemFromID;
    public int itemFromCOUNT;
    public int itemToID;
    public int itemToCOUNT;
    [HideInInspector]
    public BIItem itemFrom;
    [HideInInspector]
    public BIItem itemTo;
}
