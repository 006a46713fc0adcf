using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's controls under the name the newer scripts use: CPlayerMovement, with the raft and
/// mouse-raycast locks, the tech level around the player and the weapon in hand.
/// </summary>
public class ZPlayerInteraction : CPlayerMovement
{
    [HideInInspector]
    public bool raftLock;
    [HideInInspector]
    public bool mouseRaycastLock;
    [HideInInspector]
    public ZPlayerWeaponType currentWeaponType;

    public EBIItemTechType techLevelAround { get; set; }

    public Animator animationController => animController;

    public void LockMouseRaycast(bool b)
    {
        mouseRaycastLock = b;
    }

    public IEnumerator CollectItem(CPickableItem item, Vector3 startpos, float time, bool clicked)
    {
        return CollectItem(item, startpos, time);
    }

    public void PlayerCollectItem(CPickableItem pickableItem, bool byPlayer)
    {
        PlayerCollectItem(pickableItem);
    }

    public void Death()
    {
        throw new NotImplementedException();
    }
}
