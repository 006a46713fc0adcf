/*
 * Keeps a global table of item definitions indexed by id in 1024 slots. Each static Item field
 * registers itself in itemList when it is built, and the static getters look entries up with range
 * checks. Init reads item data once through ItemFileReader.
 */
using UnityEngine;
using MarchingCubesProject;

public class Item
{
	public const int ITEM_TYPE_COUNT = 5;

	public static bool hasInit;

    public static Item amethystOre = new Item(287, true);

    public static Item arrow = new Item(281, true);

    public static Item berries = new Item(345, true);

    public static Item bread = new Item(306, true);

    public static Item compass = new Item(347, false);

    public static Item darkIronOre = new Item(285, true);

    public static Item darkIronPickaxe = new Item(291, false);

    public static Item emptyBottle = new Item(326, false);

    public static Item emptyBucket = new Item(313, false);

    public static Item goldOre = new Item(286, true);

    public static Item indicator = new Item(348, true);

    public static Item indicatorBlue = new Item(351, true);

    public static Item indicatorRed = new Item(349, true);

    public static Item indicatorYellow = new Item(350, true);

    public static Item magicCrystal = new Item(288, true);

    public static Item milkBottle = new Item(327, false);

    public static Item orange = new Item(284, true);

    public static Item ripeSugarbeet = new Item(356, true);

    public static Item ripeWheat = new Item(282, true);

    public static Item waterBucket = new Item(15, false);

    public static Item woodHoe = new Item(263, false);

    public static Item woodStick = new Item(258, true);

    public static Item woodSword = new Item(260, false);

    public static Item wool = new Item(283, true);

	public int id;

	public static Item[] itemList;

	public static ItemCommonProperty[] itemPropertyList =new ItemCommonProperty[1024];

	public int price;

	public bool canOverlap = true;

	/// <summary>
	/// The array is created here, not by an initializer, because the static Item fields above are
	/// built first in textual order. An initializer on itemList would run after them and replace
	/// the filled table. A later Item with the same id replaces the earlier entry.
	/// </summary>
	public Item(int _id, bool canOverlap = true)
	{
		if (itemList == null)
		{
			itemList = new Item[1024];
		}
		this.id = _id;
        itemList[id] = this;
		this.canOverlap = canOverlap;
	}

	/// <summary>
	/// Returns null both for ids outside 0 to 1023 and for ids never registered.
	/// </summary>
	public static Item GetItem(int index)
	{
		if (index >= 0 && index < 1024)
		{
            return itemList[index];
		}
		return null;
	}

	/// <summary>
	/// Out-of-range or unregistered ids are priced at 0, the same as a free item.
	/// </summary>
	public static int GetItemPrice(int index)
	{
		if (index < 0 || index >= 1024)
		{
			return 0;
		}
		if (itemList[index] == null)
		{
			return 0;
		}
        return itemList[index].price;
	}

	public static ItemCommonProperty GetItemProperty(int index)
	{
		if (index < 0 || index >= 1024)
		{
			return null;
		}
        return itemPropertyList[index];
	}

	/// <summary>
	/// Runs the readers at most once. SetItemBasic is skipped when SetItemMaterial fails, and
	/// hasInit is set even after a failure, so later calls do not retry.
	/// </summary>
	public static void Init()
	{
		if (!Item.hasInit)
		{
			if (!ItemFileReader.SetItemMaterial() || !ItemFileReader.SetItemBasic())
			{
				Debug.LogError("Error Occurs when read item data");
			}
			Item.hasInit = true;
		}
	}

	public void SetPrice(int price)
	{
		this.price = price;
	}
}
