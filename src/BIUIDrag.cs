/*
 * Holds the item being dragged between container cells. It follows the mouse each frame, remembers
 * the container the item came from, and plays take and put sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class BIUIDrag : MonoBehaviour {

	public Image dragImage;

	BIItem itemStored;
	RectTransform rect;

	[HideInInspector]
	public BIUIItemContainer containerFrom;

	[EventRef]
	public string FMODEvent_pl_take_item;
	FMOD.Studio.EventInstance FMODEventInstance_pl_take_item;

	[EventRef]
	public string FMODEvent_pl_put_item;
	FMOD.Studio.EventInstance FMODEventInstance_pl_put_item;

	public int shift = 32;
	void Awake()
	{
		// One reused item object: StoreItem copies values into it, and GetItem hands out this same
		// reference.
		itemStored = new BIItem();
		rect = dragImage.GetComponent<RectTransform>();

		FMODEventInstance_pl_put_item = RuntimeManager.CreateInstance(FMODEvent_pl_put_item);
		FMODEventInstance_pl_take_item = RuntimeManager.CreateInstance(FMODEvent_pl_take_item);


		gameObject.SetActive(false);
	}

	public void MoveItemBack()
	{
		// Returns the item through the container's merge or empty-slot search, not to its original
		// slot.
		if (containerFrom)
		{
			containerFrom.itemContainer.PutItem(itemStored);
		}
	}

	public void StoreItem(BIItem item, BIUIItemContainer from)
	{
		// An item that is null or has id 0 is ignored, leaving the previous contents and origin
		// unchanged.
		if (item == null || item.id == 0)
		{
			return;
		}

		containerFrom = from;
		itemStored.CopyValuesFrom(item);

		dragImage.sprite = item.cellSprite;

		FMODEventInstance_pl_take_item.start();
		Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Open_storage);
	}

	public void Clear()
	{
		containerFrom = null;
		itemStored.Clear();

		FMODEventInstance_pl_put_item.start();

		Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Open_storage);
	}

	public BIItem GetItem()
	{
		return itemStored;
	}

	public void Update()
	{
		MoveToMouse();
	}

	public void MoveToMouse()
	{
		// Offsets the image right and down by shift pixels, 32 by default.
		rect.transform.position = new Vector3(Input.mousePosition.x +shift, Input.mousePosition.y -shift, 0);
	}

	public void ClearItem()
	{
		itemStored.Clear();

		Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Durability_lost);
	}

}
