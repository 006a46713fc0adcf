/*
 * Holds the shared properties of an item: its ItemType, fuel flag and energy, an optional
 * description and feed values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCommonProperty
{
	public class ItemDescription
	{
		public string name;

		public string brief;

		public List<ItemSpecific> specific;

		public ItemDescription(string name, string brief, List<ItemSpecific> specific)
		{
			this.name = name;
			this.brief = brief;
			this.specific = specific;
		}
	}

	public ItemType itemType;

	public bool isItemFue;

	public int fuelEnergy;

	public ItemCommonProperty.ItemDescription description;

	public int summoningFavorInc;

	public int digestSpeed;

	/// <summary>
	/// fuelEnergy defaults to 0; the description and feed values stay unset until SetDescription or
	/// SetFeedProperty is called.
	/// </summary>
	public ItemCommonProperty(ItemType itemType, bool isItemFue, int fuelEnergy = 0)
	{
		this.itemType = itemType;
		this.isItemFue = isItemFue;
		this.fuelEnergy = fuelEnergy;
	}

	/// <summary>
	/// Returns the same instance, so the call can be chained after the constructor.
	/// </summary>
	public virtual ItemCommonProperty SetDescription(ItemCommonProperty.ItemDescription description)
	{
		this.description = description;
		return this;
	}

	public void SetFeedProperty(int summoningFavorInc, int digestSpeed)
	{
		this.summoningFavorInc = summoningFavorInc;
		this.digestSpeed = digestSpeed;
	}
}
