/*
 * Performs crafting against one ItemPackage. EndCompound adds the compound's result first and
 * removes the materials only after that, so a full package leaves the materials untouched and
 * shows an error. The other methods count how many times a compound can be made, check its
 * materials and drawing, and order compound lists by that status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemConverter
{
	public ItemPackage itemPackage;

	public ItemConverter(ItemPackage _itemPackage)
	{
		this.itemPackage = _itemPackage;
	}

	/// <summary>
	/// A positive result from CheckPackageCapacityForAddItem is treated as not fitting, and then
	/// nothing is recorded or added.
	/// </summary>
	protected bool ClaimResult(Compound compound)
	{
		if (this.itemPackage.CheckPackageCapacityForAddItem(compound.itemTo, compound.itemToCount) > 0)
		{
			return false;
		}
		if (GlobalData.achievementManager != null)
		{
			GlobalData.achievementManager.AddCraftItemCount(compound.itemTo, compound.itemToCount);
		}
		this.itemPackage.AddItem(compound.itemTo, compound.itemToCount, -1);
		Platform.FlurryCraft(compound.itemTo);
		return true;
	}

	/// <summary>
	/// The base conversion completes at once through EndCompound.
	/// </summary>
	public virtual void Convert(Compound compound)
	{
		this.EndCompound(compound);
	}

	public void EndCompound(Compound compound)
	{
		if (this.ClaimResult(compound))
		{
			this.UseMaterials(compound);
		}
		else
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
		}
	}

	/// <summary>
	/// Takes the minimum over all materials of held count divided by needed count, using integer
	/// division. For example, 7 held of 2 needed gives 3 and 5 held of 1 gives 5, so the result is
	/// 3. With no materials it returns 9999.
	/// </summary>
	public int GetCanConvertCompoundCount(Compound compound)
	{
		int count = 9999;
		for (int i = 0; i < compound.itemFromList.Length; i++)
		{
			int materialCount = this.itemPackage.GetItemCount(compound.itemFromList[i]) / compound.itemNeedCountList[i];
			if (materialCount < count)
			{
				count = materialCount;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns 0 when every material is enough (and, with ignoreDrawing false, the drawing is
	/// absent or unlocked). Returns 2 when the materials are enough but the drawing is locked, and
	/// 1 otherwise.
	/// </summary>
	public int GetConvertType(Compound compound, bool ignoreDrawing = true)
	{
		int num = 0;
		for (int i = 0; i < compound.itemFromList.Length; i++)
		{
			if (this.itemPackage.IsItemEnough(compound.itemFromList[i], compound.itemNeedCountList[i]))
			{
				num++;
			}
		}
		if (ignoreDrawing && num == compound.itemFromList.Length)
		{
			return 0;
		}
		if (!ignoreDrawing && num == compound.itemFromList.Length && (compound.drawingID < 0 || GlobalData.drawingArray[compound.drawingID].isUnlocked))
		{
			return 0;
		}
		if (!ignoreDrawing && num == compound.itemFromList.Length && compound.drawingID >= 0 && !GlobalData.drawingArray[compound.drawingID].isUnlocked)
		{
			return 2;
		}
		return 1;
	}

	public bool IsCompoundOk(Compound compound)
	{
		if (compound.drawingID >= 0 && !GlobalData.drawingArray[compound.drawingID].isUnlocked)
		{
			return false;
		}
		for (int i = 0; i < compound.itemFromList.Length; i++)
		{
			if (!this.itemPackage.IsItemEnough(compound.itemFromList[i], compound.itemNeedCountList[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Stable in-place bucket sort by GetConvertType with drawings ignored, so compounds that can
	/// be made come first, each group in its original order. Bucket 2 stays empty here.
	/// </summary>
	public void SortCompounds(Compound[] compounds)
	{
		List<Compound>[] array = new List<Compound>[3];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new List<Compound>();
		}
		for (int j = 0; j < compounds.Length; j++)
		{
			array[this.GetConvertType(compounds[j], true)].Add(compounds[j]);
		}
		int num = 0;
		for (int k = 0; k < array.Length; k++)
		{
			for (int l = 0; l < array[k].Count; l++)
			{
				compounds[num] = array[k][l];
				num++;
			}
		}
	}

	protected void UseMaterials(Compound compound)
	{
		for (int i = 0; i < compound.itemFromList.Length; i++)
		{
			this.itemPackage.RemoveItem(compound.itemFromList[i], compound.itemNeedCountList[i]);
		}
	}
}
