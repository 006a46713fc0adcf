/*
 * A world container that keeps its contents in the shared parameters between activations. On
 * disable, UpdateParametersContainer writes the lock state, the current time and each slot's id
 * and count. On enable, ReloadContent copies them back into the BITemContainer defaults after a
 * random delay. When a PlayerWatch trigger enters, the chest waits until the player inventory has
 * no nearest container, then claims it, shows the pick-lock or open button and highlights its
 * renderers; leaving releases it. Subclasses extend it through AfterAwake and AfterEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChestContainer : CWorldObjectBase {

public List<GameObject> selectionObjects;

public Color selectedColor;
public Color unselectedColor;
public Vector3 shiftButtonsPos;

GameObject player;
CPlayerInventory playerinventory;

[HideInInspector]
public BITemContainer itemContainer;

public bool locked;
public CLokerParameters lockParameters;

public bool inTrigger;


/// <summary>
/// Sets _Color and _XRayColor only where the material's shader has them, and skips null entries and
/// objects without a Renderer. Reading Renderer.material gives each renderer its own material
/// instance.
/// </summary>
void SelectGraphicObjects(bool select = true)
{
	
	foreach (GameObject go in selectionObjects)
	{
	if (go != null) 
		{
			if (go.GetComponent<Renderer> () != null && select) 
			{
				if (go.GetComponent<Renderer>().material.HasProperty("_Color"))
				{
				go.GetComponent<Renderer> ().material.SetColor ("_Color", selectedColor);
				}
				if (go.GetComponent<Renderer>().material.HasProperty("_XRayColor"))
				{
				go.GetComponent<Renderer> ().material.SetColor ("_XRayColor", selectedColor);
				}
			}
			else if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material!=null)
			{
				if (go.GetComponent<Renderer>().material.HasProperty("_Color"))
				{
				go.GetComponent<Renderer> ().material.SetColor ("_Color", unselectedColor);
				}
				if (go.GetComponent<Renderer>().material.HasProperty("_XRayColor"))
				{
				go.GetComponent<Renderer> ().material.SetColor ("_XRayColor", unselectedColor);
				}
			}
		
		}
	}
}

void OnEnable ()
{
	// The reload runs after a random delay of 0.1 to 1 seconds, so the contents and AfterEnable
	// are not ready in the first frames after enabling.
	StartCoroutine (DelayedEnable (Random.Range(0.1f,1f)));
}
 IEnumerator DelayedEnable (float delay)
{
    yield return new WaitForSeconds(delay);
	SelectGraphicObjects(false);

	ReloadContent();
	AfterEnable ();
}
public virtual void AfterEnable()
{
	
}


	void Awake ()
	{
		// locked starts from the saved armed flag, which UpdateParametersContainer writes back on
		// disable.
		locked = parameters.armed;
		player = CGameManager.manager.playerObject;
		playerinventory = CGameManager.manager.playerInventory;

		itemContainer = GetComponent<BITemContainer>();

		AfterAwake();
	}

	// ensures we load our new item arrays we saved
	public void ReloadContent()
	{
		if (itemContainer == null) {
			return;
		}

		locked = parameters.armed;
		// Default slots beyond the saved array are emptied to id 0 and count 0, and saved entries
		// beyond DefaultContentIDs are ignored. For example, 5 default slots with 3 saved entries
		// leave slots 3 and 4 empty.
		for(int i=0; i< itemContainer.DefaultContentIDs.Length;i++)
		{
			if (i < parameters.ItemsContentById.Length) 
			{
				itemContainer.DefaultContentIDs [i].id = parameters.ItemsContentById [i].id;
				itemContainer.DefaultContentIDs [i].count = parameters.ItemsContentById [i].count;
			} 
			else 
			{
				itemContainer.DefaultContentIDs [i].id = 0;
				itemContainer.DefaultContentIDs [i].count = 0;
			}
		}

		itemContainer.reloadItemsDefaultFromCollection();
	}


	public virtual void AfterAwake()
	{
		
	}

 void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged PlayerWatch select the chest.
        if (other.gameObject.tag == "PlayerWatch")
        {
			inTrigger = true;
			Debug.Log(gameObject.name+" Triggered");
          	StartCoroutine(WaitForOtherContainer(0.1f));
			
        }
    }

	/// <summary>
	/// While another container holds nearestContainer and the player stays inside, this polls again
	/// every wait seconds. Once the slot is free, it claims it; if the player has already left, it
	/// ends.
	/// </summary>
	IEnumerator WaitForOtherContainer (float wait)
	{
		if (playerinventory.nearestContainer!= null) 
		{
						yield return new WaitForSeconds (wait);
						if (inTrigger) {
								StartCoroutine (WaitForOtherContainer (wait));
						}
		
		} 
		else
		{
			if (inTrigger)
			{
				// A locked chest shows the pick-lock button and hands its lock parameters to the
				// player's locker; an unlocked one shows the open button. Either button is placed
				// at the chest position plus shiftButtonsPos.
				if(locked)
				{
					CGameManager.manager.pickLockReporterButton.gameObject.transform.position = transform.position + shiftButtonsPos;
					CGameManager.manager.pickLockReporterButton.gameObject.SetActive(true);
					CGameManager.manager.playerInventory.locker.SetupLock(lockParameters);
					
				}
				if(!locked)
				{
					CGameManager.manager.openLockReporterButton.gameObject.transform.position = transform.position + shiftButtonsPos;
					CGameManager.manager.openLockReporterButton.gameObject.SetActive(true);
				}
				// These two references mark this chest as the one the player will open; they are
				// cleared on exit only while they still point here.
				playerinventory.nearestContainer = itemContainer;
				playerinventory.chestToOpenWithLocker = this;
				SelectGraphicObjects();


				yield return null;
			}
		
		}
	}

	 void OnTriggerExit(Collider other)
     {
		if (other.gameObject.tag == "PlayerWatch")
        {
			inTrigger = false;
			// The slot is cleared only if this chest holds it, so leaving one chest does not drop
			// another chest that has claimed it.
			if (playerinventory.nearestContainer == itemContainer)
            {
                   playerinventory.nearestContainer = null;
				   playerinventory.chestToOpenWithLocker = null;
               	 	CGameManager.manager.pickLockReporterButton.gameObject.SetActive(false);
				   	CGameManager.manager.openLockReporterButton.gameObject.SetActive(false);

            }
			SelectGraphicObjects(false);
			
        }
	}

	public void UpdateParametersContainer()
	{
		
		// The component is fetched again when the reference or its content is missing.
		if (itemContainer == null || itemContainer.Content == null) 
		{
			itemContainer = GetComponent<BITemContainer>();
		}

		parameters.armed = locked;
		parameters.time = Time.time;
		// The saved array grows to the container size but never shrinks. With 6 saved entries and
		// 4 slots, entries 4 and 5 keep their old values.
		if (itemContainer.Content.Length > parameters.ItemsContentById.Length) 
		{
			parameters.ItemsContentById = new BIITemShort[itemContainer.Content.Length];
		}
		for (int i = 0; i < parameters.ItemsContentById.Length; i++) 
		{
			// Null entries are created before writing, so every index up to the array length holds
			// an object.
			if(parameters.ItemsContentById[i]==null)
			{
				parameters.ItemsContentById[i] = new BIITemShort();
			}
			if(itemContainer!=null && itemContainer.Content!=null && itemContainer.Content.Length > i)
			{
				parameters.ItemsContentById[i].id = itemContainer.Content [i].id;
				parameters.ItemsContentById[i].count = itemContainer.Content [i].count;
			}
		}
		if (itemContainer == null || itemContainer.Content == null) 
		{
			Debug.LogError("ITEM CONTENT NULL");
		}
	}

	/// <summary>
	/// Stops a pending reload or trigger poll, then saves the contents and lock state with the
	/// current time, which CCampFire uses to replay missed fuel burns.
	/// </summary>
	public void OnDisable()
	{
		StopAllCoroutines();
		UpdateParametersContainer();
	}

	/// <summary>
	/// Clears the lock and swaps the pick-lock button for the open button; parameters.armed picks
	/// up the change at the next save.
	/// </summary>
	public void UnlockChest()
	{
				locked = false;
				CGameManager.manager.openLockReporterButton.gameObject.transform.position = transform.position + shiftButtonsPos;
				CGameManager.manager.pickLockReporterButton.gameObject.SetActive(false);
				CGameManager.manager.openLockReporterButton.gameObject.SetActive(true);
	}
}
