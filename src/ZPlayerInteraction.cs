using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's controls under the name the newer scripts use: CPlayerMovement, with the raft and
/// mouse-raycast locks, the tech level around the player and the weapon in hand. A tap on the
/// world is cast from the camera and sent as a MouseClick message (with the point hit) to the
/// clickable object under it.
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

    private int clickLayerMask;

    void Start()
    {
        // The layers of what can be picked up, clicked or opened: those the pick button looks for.
        clickLayerMask = LayerMask.GetMask("PickableItems", "Clickable", "InteractiveContainers");
    }

    /// <summary>
    /// After the frame's movement and input: a tap not locked out by an open panel or a dialogue
    /// reaches the object under it.
    /// </summary>
    void LateUpdate()
    {
        if (mouseRaycastLock || !Input.GetMouseButtonDown(0) || Camera.main == null)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200f, clickLayerMask))
        {
            hit.collider.gameObject.SendMessage("MouseClick", hit.point, SendMessageOptions.DontRequireReceiver);
        }
    }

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

    /// <summary>
    /// The player no longer moves, attacks, picks up or clicks.
    /// </summary>
    public void Death()
    {
        LockActions(true);
        LockMouseRaycast(true);
        attackLock = true;
    }
}
