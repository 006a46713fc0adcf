/*
 * Scene-wide registry of interiors. It moves the player and camera between the outside world and
 * interior entrance points, and saves and restores the objects inside each interior. PlayerEnters
 * records where the player came from so that PlayerExits can return there.
 * DetachItemsFromAllInteriors and UpdateParametersForItemsInInteriors walk the same order,
 * interior by interior and child by child under each ITEMS folder, so saved entries line up with
 * objects by position alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class CInteriorsBase : MonoBehaviour
{
    public static CInteriorsBase instance;

    public CInterior[] interiors;

    public Vector3 currentExitPoint = Vector3.zero;

    private void Awake()
    {
        // A second instance destroys its whole GameObject and leaves the first as instance.
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public void PlayerEnters(int id, Transform from)
    {
        // An id of zero or less, or an id that matches no interior, leaves the player where they
        // are.
        if (id > 0)
        {
            foreach (var interior in interiors)
            {
                if (interior.id == id)
                {
                    // The exit point is the position of the transform the player came from; with
                    // duplicate ids, the first match wins.
                    currentExitPoint = from.position;
                    CGameManager.manager.dayNightCycle.MoveInHouse();
                    CGameManager.manager.playerObjectTransform.position = interior.interiorEntrancePoint.position;
                    CGameManager.manager.playerCamera.transform.position = interior.interiorEntrancePoint.position;
                    break;
                }
            }
        }
    }

    public void PlayerExits()
    {
        // A zero vector counts as no exit recorded, so exiting does nothing before the first
        // entry.
        if (currentExitPoint.magnitude > 0)
        {
            CGameManager.manager.dayNightCycle.MoveOutHouse();
            CGameManager.manager.playerObjectTransform.position = currentExitPoint;
            CGameManager.manager.playerCamera.transform.position = currentExitPoint;
        }
    }
    /*
     * на выходе из игры каждый инвентарь помещения присоединяется сюда
     */
    public List<CWorldObjectBaseParameters> DetachItemsFromAllInteriors()
    {
        List<CWorldObjectBaseParameters> interiorDetaches = new List<CWorldObjectBaseParameters>();
        foreach (var interior in interiors)
        {
            DetachItemsFromInterior(interior.interiorObject, interiorDetaches);
        }

        return interiorDetaches;
    }

    private void DetachItemsFromInterior(GameObject interiorObject, List<CWorldObjectBaseParameters> interiorDetaches)
    {
        Transform itemFolder = interiorObject.transform.Find("ITEMS");
        if (!itemFolder)
        {
            return;
        }

        // Passing true includes inactive children, so deactivated objects keep their place in the
        // saved order.
        CWorldObjectBase[] itemWOBS = itemFolder.GetComponentsInChildren<CWorldObjectBase>(true);
        for (int i = 0; i < itemWOBS.Length; i++)
        {
            CChestContainer ccc = itemWOBS[i].GetComponent<CChestContainer>();
            // The object's name is stored in debugString with each saved entry.
            itemWOBS[i].parameters.debugString = itemWOBS[i].name;
            if (ccc)
            {
                // A chest refreshes its parameters from its contents before saving; its own
                // parameters are used when set, and otherwise the base object's are used.
                ccc.UpdateParametersContainer();
                if (ccc.parameters != null)
                {
                    interiorDetaches.Add(ccc.parameters);
                }
                else
                {
                    interiorDetaches.Add(itemWOBS[i].parameters);
                }
            }
            else
                interiorDetaches.Add(itemWOBS[i].parameters);
        }
    }

    public void UpdateParametersForItemsInInteriors(List<CWorldObjectBaseParameters> interiorDetaches)
    {
        // Running offset into the saved list. With 3 items in the first interior and 2 in the
        // second, the second interior reads entries 3 and 4.
        int index = 0;
        foreach (var interior in interiors)
        {
            // Only the "ITEMS" child is searched, so the order matches the saved list.
            Transform itemFolder = interior.interiorObject.transform.Find("ITEMS");
            if (!itemFolder)
            {
                continue;
            }

            CWorldObjectBase[] itemsObjects = itemFolder.GetComponentsInChildren<CWorldObjectBase>(true);
            for (int i = 0; i < itemsObjects.Length; i++)
            {
                // Objects beyond the end of the saved list keep their current parameters.
                if (interiorDetaches.Count > i + index)
                {
                    // Parameters are copied in first, so the component reloads below read the
                    // restored values.
                    itemsObjects[i].parameters.CopyFrom(interiorDetaches[i + index]);
                    CChestContainer ccc = itemsObjects[i].GetComponent<CChestContainer>();
                    if (ccc)
                    {
                        ccc.ReloadContent();
                    }

                    CPickableItem cpi = itemsObjects[i].GetComponent<CPickableItem>();
                    if (cpi)
                    {
                        cpi.ReloadContent();
                    }

                    CPersistentMarkerPlacer cpmp = itemsObjects[i].GetComponent<CPersistentMarkerPlacer>();
                    if (cpmp)
                    {
                        cpmp.UpdatemarkerState();
                    }

                    CWorldObjectBase cwob = itemsObjects[i].GetComponent<CWorldObjectBase>();
                    if (cwob && cwob.parameters.destroyNeeded)
                    {
                        // Objects flagged destroyNeeded are deactivated rather than destroyed, so
                        // they stay in the traversal order.
                        cwob.gameObject.SetActive(false);
                    }
                    
                    CWorldObjectActivate cwoa = itemsObjects[i].GetComponent<CWorldObjectActivate>();
                    if (cwoa)
                    {
                        cwoa.TryActivate();
                    }
                }
            }

            index += itemsObjects.Length;
        }
    }
}
