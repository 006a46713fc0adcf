/*
 * A placeable object whose current health lives in the shared parameters of CWorldObjectBase,
 * while the inspector value health serves as the full value. Damage through TakeDamage and changes
 * through HealthChanged follow the same path: adjust parameters.health and shake the graphic. At
 * zero or below they refresh navigation and either destroy the object or, for world items, flag it
 * destroyNeeded and deactivate it. In builder mode the material colour shows the health band, and
 * clicking repairs the object to full by taking matching items from the player's backpack. Awake
 * reads the player, inventory, item collection and world from CGameManager.manager, refreshing
 * that static when a GAMEMANAGER object is found.
 */
using UnityEngine;
using System.Collections;

using Game.GlobalComponent;

public class CBuildableItem : CWorldObjectBase {

	public bool isWorldItem;

	public float health;
	public GameObject grapicObject;

	Color normalColor;
	public Color health100;
	public Color health50;
	public Color health20;

	Renderer grapicObjectRenderer;

	public GameObject objectForShake;


	Vector3 savedPos;
	float shakeTimer=0;



	private CPlayerInventory inventory;
	private GameObject player;
	private BIItemCollection collection;

	BIItem itemToRepair;


	bool isInBuilderMode;


	public CWorld world;

	[FMODUnity.EventRef]
	public string FMODEvent_take_Damage;
	FMOD.Studio.EventInstance FMODEventInstance_take_Damage;
	[FMODUnity.EventRef]
	public string FMODEvent_destroyed;
	FMOD.Studio.EventInstance FMODEventInstance_destroyed;

	void Awake ()
	{
		GameObject go = GameObject.Find("GAMEMANAGER");

		if (go) 
		{
			CGameManager.manager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
		}
		// Runtime health starts at the inspector value; health itself stays fixed and is used as
		// the full value for builder colours and repair cost.
		parameters.health = health;

		if(grapicObject == null)
		{
			Debug.LogError("No grapicObject for:"+gameObject.name);
		}

			grapicObjectRenderer = grapicObject.GetComponent<Renderer>();//only one material

		if (grapicObjectRenderer.material.HasProperty("_Color"))
		{
			// normalColor is kept so that InBuilderMode(false) can restore the original tint; it
			// stays at its default if the shader has no _Color.
			normalColor = grapicObjectRenderer.material.color;
		}

		savedPos = objectForShake.transform.position;

	

		player = CGameManager.manager.playerObject;
		inventory = CGameManager.manager.playerInventory;
		collection = CGameManager.manager.objectsCollection;
		world = CGameManager.manager.world;

		itemToRepair = new BIItem();
		// The repair item is a copy of the first ItemsContentById entry looked up in the
		// collection. Any exception, such as indexing an empty content array, is swallowed and
		// leaves itemToRepair as a blank BIItem.
		try 
		{

			if(collection)
			{
				itemToRepair.CopyValuesFrom(collection.GetItemById(parameters.ItemsContentById[0].id));
			}
		} 
		catch (System.Exception ) 
		{
		}

		// Instances are created only for non-empty event paths; the damage methods check isValid,
		// so a missing event just skips its sound.
		if(FMODEvent_take_Damage.Length >0)
		{
			FMODEventInstance_take_Damage = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_take_Damage);
		}
		if(FMODEvent_destroyed.Length >0)
		{
			FMODEventInstance_destroyed = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_destroyed);
		}

		// An item already flagged as destroyed is hidden as soon as it wakes.
		if (parameters.destroyNeeded)
		{
			gameObject.SetActive(false);
		}
		

	}

	/// <summary>
	/// The damage sound plays on every hit, including the killing one, right after the destroyed
	/// sound. Destroy is deferred by Unity to the end of the frame, so the sound calls after it
	/// still see a valid transform.
	/// </summary>
	public virtual void TakeDamage(CDamage damage)
	{
		parameters.health -= damage.damage;
		StartCoroutine(Shake(0.2f));
		if(parameters.health <= 0)
		{
			world.UpdateNavigation();

			if(!isWorldItem)
			{
				Destroy(gameObject);
			}
			else
			{
				if(parameters!=null)
				{
					parameters.destroyNeeded = true;
				}
				gameObject.SetActive(false);

				if(world)
				{
					world.UpdateNavigation();
				}

			}

			if(FMODEventInstance_destroyed.isValid())
			{
				FMODEventInstance_destroyed.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				FMODEventInstance_destroyed.start();
				PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.Destroyed);
			}


		}
		if(FMODEventInstance_take_Damage.isValid() )
		{
			FMODEventInstance_take_Damage.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
			FMODEventInstance_take_Damage.start();
			PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.Take_damage);
		}

	}
	/// <summary>
	/// A positive value heals and a negative one damages, with no upper clamp. For example, with
	/// health 10, HealthChanged(-15) leaves -5 and removes the object, while healing past full
	/// still shows health100 in builder mode.
	/// </summary>
	public void HealthChanged(float health,GameObject from)
	{
		parameters.health += health;
		StartCoroutine(Shake(0.2f));
		if(parameters.health <= 0)
		{
			if (world)
			{
				world.UpdateNavigation();
			}
			if(!isWorldItem)
			{
				Destroy(gameObject);
			}
			else
			{
				if(parameters!=null)
				{
					parameters.destroyNeeded = true;
				}
				gameObject.SetActive(false);
			}

			if(FMODEventInstance_destroyed.isValid())
			{
				FMODEventInstance_destroyed.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
				FMODEventInstance_destroyed.start();
				PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.Destroyed);
			}

		}
		if(FMODEventInstance_take_Damage.isValid())
		{
			FMODEventInstance_take_Damage.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject));
			FMODEventInstance_take_Damage.start();
			PointSoundManager.Instance.PlaySoundAtPoint(transform.position , TypeOfSound.Take_damage);
		}

	}

	/// <summary>
	/// Colour bands relative to health: at or above full gives health100, at least half gives
	/// health50, and at least a fifth gives health20. Below a fifth the colour is left as it was;
	/// for example, with health 100 a value of 60 shows health50 and 15 changes nothing.
	/// </summary>
	public void InBuilderMode(bool set)
	{

		if (grapicObjectRenderer == null) {
			return;
		}
		isInBuilderMode = set;
		if(set)
		{
			if(parameters.health>=health)
			{
				grapicObjectRenderer.material.color = health100;
			}
			else if (parameters.health>=health/2) 
			{
				grapicObjectRenderer.material.color = health50;
			}
			else if (parameters.health>=health/5) 
			{
				grapicObjectRenderer.material.color = health20;
			}
		}
		else
		{
            grapicObjectRenderer.material.color = normalColor;
		}

	}

	/// <summary>
	/// Each step offsets the graphic randomly within 0.1 units, waits 0.02 seconds and restores
	/// savedPos. The loop ends once the summed frame deltas reach time.
	/// </summary>
	public IEnumerator Shake (float time)
	{
		savedPos = objectForShake.transform.position;
	

		while (time > 0)
		{
			time -= Time.deltaTime;
			objectForShake.transform.position = savedPos+Random.insideUnitSphere*0.1f;
			yield return new WaitForSeconds(0.02f);
			objectForShake.transform.position = savedPos;
		}
	}
	void OnMouseDown()
	{
		if (!isInBuilderMode) 
		{
			return;
		}

        if (parameters.ItemsContentById == null || parameters.ItemsContentById.Length == 0)
        {
            return;
        }
		// The cost is the missing share of the first content entry's count, computed in float.
		// With count 10, health 100 and current 45, the share is 4.5, which Mathf.RoundToInt
		// rounds to even as 4, so the cost is 6.
		itemToRepair.count = parameters.ItemsContentById[0].count - Mathf.RoundToInt(parameters.ItemsContentById[0].count/health* parameters.health);

		// At least one item is always charged, even when the object is undamaged.
		if(itemToRepair.count<=0)
		{
			itemToRepair.count = 1;
		}

		// Only when the backpack holds enough items is health restored to full and the colours
		// refreshed.
		if(inventory.inventoryBackpack.CheckIfHasItem(itemToRepair))
        {
			inventory.inventoryBackpack.TakeItem(itemToRepair , 0);
			parameters.health = health;
			InBuilderMode(true);
		}
	}
}
