/*
 * Represents an item lying in the world that the player can collect from within five units. Awake
 * builds an item from the shared collection by id, and GetItem hands it over with the configured
 * count and the note from parameters. Collected either destroys the object or, for world items,
 * marks the parameters as taken and hides the graphic and collider, so the item stays gone on
 * later enables.
 */
using UnityEngine;

public class CPickableItem : CWorldObjectBase
{
    public bool isWorldItem = false;

    public int itemId = -1;
    public int itemCount = 1;
    private BIItemCollection collection;

    public bool collected = false;

    public GameObject graphicObject;

    private BoxCollider colliderBox;

    public bool isDisabled = false;

    public BIItem item;

    private void Awake()
    {

        colliderBox = gameObject.GetComponent<BoxCollider>();
        collection = CGameManager.manager.objectsCollection;

        // Only positive ids create an item, and itemCount then replaces the template's count.
        if (collection != null && itemId > 0)
        {
            item = new BIItem(collection.GetItemById(itemId));
            item.count = itemCount;
        }

        if(parameters.destroyNeeded && graphicObject!=null)
        {
            // item was already taken,
            // just hide it's view
            graphicObject.SetActive(false);
        }
    }

    public void ReloadContent()
    {
        if (parameters.destroyNeeded)
        {
            gameObject.SetActive(false);
        }
    }

    void MouseClick ()
    {
        if(isDisabled)
        {
            return;
        }

        // Clicks from more than five units away are ignored, so a player six units off cannot
        // collect.
        if (Vector3.Distance(CGameManager.manager.playerObject.transform.position, transform.position)> 5.0f)
        {
            return;
        }

        collected = true;

        StartCoroutine(CGameManager.manager.playerInteraction.CollectItem(this, transform.position, 1.0f, true));
    }

    public void OnMouseDown1()
    {
        if (isDisabled)
        {
            return;
        }

        if (Vector3.Distance(CGameManager.manager.playerObject.transform.position, transform.position) > 5.0f)
        {
            return;
        }

        collected = true;

        StartCoroutine(CGameManager.manager.playerInteraction.CollectItem(this, transform.position, 1.0f, true));
    }


    public BIItem GetItem()
    {
        if (isDisabled)
            return null;
        // A durability of zero is treated as unset and refilled to the maximum.
        if (item.durabilityCurrent == 0)
        {
            item.durabilityCurrent = item.durability;
        }

        item.count = itemCount;
        item.textNote= parameters.textNote;

        return item;
    }


    public void OnEnable()
    {
        // Visibility and collider follow the taken flag, so a collected world item stays hidden
        // when reenabled.
        bool taken = parameters != null && parameters.destroyNeeded;

        if (graphicObject != null)
        {
            graphicObject.SetActive(!taken);
        }

        if (colliderBox != null)
        {
            colliderBox.enabled = !taken;
        }

        isDisabled = taken;
    }

    public void Collected(GameObject col)
    {
        if (isDisabled)
        {
            return;
        }

        // A quest item on the same object is notified before the object is destroyed or hidden.
        CQuestItem i = GetComponent<CQuestItem>();
        if(i)
        {
            i.ItemCollected();
        }

        if (!isWorldItem)
        {
            Destroy(gameObject);
        }
        else
        {
            if (parameters != null)
            {
                parameters.destroyNeeded = true;
            }

            graphicObject.SetActive(false);

            if (colliderBox != null)
            {
                colliderBox.enabled = false;
            }

            isDisabled = true;
        }
    }
}
