/*
 * Tracks timed converters by block position and reuses freed ones instead of growing the list.
 * Register and Unregister bind and free a converter at a position, and the lookups find it by
 * position or by AABB.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemConverterController
{
	/// <summary>
	/// Position that marks a converter as free; Unregister moves converters here.
	/// </summary>
	private static Vector3i illegalPos = new Vector3i(0, -1, 0);

	private List<ItemTimedConverter> converters = new List<ItemTimedConverter>();

    public ItemConverterController()
	{
	}

	public ItemTimedConverter AddItemConverter(ItemPackage itemPackage)
	{
		ItemTimedConverter itemTimedConverter = new ItemTimedConverter(itemPackage);
		this.converters.Add(itemTimedConverter);
		return itemTimedConverter;
	}

	public List<ItemTimedConverter> GetConverters()
	{
		return this.converters;
	}

	/// <summary>
	/// The AABB's position is shifted by the world's centerAxis to reach the coordinates that
	/// converters are registered at.
	/// </summary>
	public ItemTimedConverter GetItemConverterByAABB(AABB aabb)
	{
		Vector3i vector3i = (Vector3i)aabb.getPos();
		vector3i += MonoInstance<World>.instance.centerAxis;
		return this.GetItemConverterByPos(vector3i);
	}

	public ItemTimedConverter GetItemConverterByPos(Vector3i vec)
	{
		for (int i = 0; i < this.converters.Count; i++)
		{
			if (this.converters[i].GetPosition() == vec)
			{
				return this.converters[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Reports the fuel state of the first converter at vec, or false when none is there.
	/// </summary>
	public bool IsConverterProcessing(Vector3i vec)
	{
		for (int i = 0; i < this.converters.Count; i++)
		{
			if (this.converters[i].GetPosition() == vec)
			{
				return this.converters[i].IsFuelBurning();
			}
		}
		return false;
	}

	/// <summary>
	/// Nothing changes when a converter is already at vec. Otherwise the first free converter is
	/// reused, and a new one is appended only when none is; it sits at index i, the old count.
	/// </summary>
	public void Register(Vector3i vec)
	{
		int i;
		if (this.GetItemConverterByPos(vec) != null)
		{
			return;
		}
		for (i = 0; i < this.converters.Count; i++)
		{
			if (!this.converters[i].IsConverterExist())
			{
				this.converters[i].SetPosition(vec);
				return;
			}
		}
		this.AddItemConverter(MonoInstance<World>.instance.itemPackage);
		this.converters[i].SetPosition(vec);
	}

	/// <summary>
	/// Frees and clears every converter at vec, not just the first.
	/// </summary>
	public void Unregister(Vector3i vec)
	{
		for (int i = 0; i < this.converters.Count; i++)
		{
			if (this.converters[i].GetPosition() == vec)
			{
				this.converters[i].SetPosition(ItemConverterController.illegalPos);
				this.converters[i].Clear();
			}
		}
	}
}
