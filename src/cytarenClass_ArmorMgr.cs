/*
 * Keeps the player's five armour slots, moving items between them and the world item package. It
 * keeps a running defense total, the status UI and the worn materials in step. Slot i accepts only
 * items whose tool type is ItemToolType.Helmet + i. EquipArmor frees an occupied slot through
 * UnequipArmor first, and ReduceDurability wears out equipped pieces.
 */
using UnityEngine;

using UnityEngine.Serialization;


public class cytarenClass_ArmorMgr : MonoBehaviour 
{
	public NewUIPlayerStatus menuManStatus;
	
	public EquipMaterialController cytarenVib_MaterialController;

	private  ItemToolProperty[] armorProperties;
	private  ItemPackageEntry[] armorPackageEntry;
	private  int totalArmorDefense;

	private void Awake ()
	{
		armorProperties = new ItemToolProperty[5];

		// Each slot gets its own entry object, reset from the shared empty entry, because slots
		// are later overwritten in place with Clone.
		armorPackageEntry = new ItemPackageEntry[5]{ new ItemPackageEntry(0, 0),
													 new ItemPackageEntry(0, 0),
													 new ItemPackageEntry(0, 0),
													 new ItemPackageEntry(0, 0),
													 new ItemPackageEntry(0, 0) };
		for(int i=0; i<armorPackageEntry.Length; ++i)
		{
			armorPackageEntry[i].Clone(ItemPackageEntry.emptyPackageEntry);
		}

		totalArmorDefense = 0;
	}

	// Toggel armor will will unequip if packageEntry.id is negative
	public void EquipArmor(int index, ItemPackageEntry itemPackageEntry)
	{	
		// Equipping goes on only if the slot is empty or its current piece went back into the
		// package; otherwise the call does nothing.
		if( (armorPackageEntry[index].id < 0 || armorPackageEntry[index].count < 0) || UnequipArmor(index) )
		{
			int id = itemPackageEntry.id;
			// A negative id is an unequip request, and by this point the slot is already empty.
			if( id < 0)
			{
				UnequipArmor(index); 
				return;
			}
			
			if( index < 0 || index >= armorProperties.Length)
				return;

			ItemCommonProperty itemProperty = Item.GetItemProperty(id);
			
			if(itemProperty == null || itemProperty.itemType!=ItemType.Armor )
			{ 
				UnequipArmor(index); 
				return;
			}
			
			if( ((ItemToolProperty)itemProperty).toolType != (ItemToolType.Helmet+index) )
			{
				UnequipArmor(index); 
				return;
			}
			
			ItemToolProperty armorProperty = itemProperty as ItemToolProperty;
			
			armorProperties[index] = armorProperty;
			armorPackageEntry[index].Clone(itemPackageEntry);

			// Added here and subtracted in UnequipArmor, so the total stays the sum over filled
			// slots.
			totalArmorDefense += armorProperty.defense;
			menuManStatus.SetDefenseLevel(totalArmorDefense);

			// Remove from package
			World.instance.itemPackage.RemoveItem(itemPackageEntry, itemPackageEntry.count);

			cytarenVib_MaterialController.ChangeMaterial(index, armorProperty.itemMaterial);
		}
	}

	public ItemToolProperty GetArmorProperty(int index)
	{
		if(index >= 0 && index < armorProperties.Length)
			return armorProperties[index];
			
		return null;
	}

	public int GetItemId(int index)
	{
		if(index >= 0 && index < armorPackageEntry.Length )
			return armorPackageEntry[index].id;
			
		return -1;
	}

	public ItemPackageEntry GetPackageEntry(int index)
	{
		// Returns the slot's own entry object, so changes made by the caller alter the equipped
		// item.
		if(index >= 0 && index < armorPackageEntry.Length)
			return armorPackageEntry[index];
			
		return null;
	}


	public int GetTotalArmorDefense()
	{
		return totalArmorDefense;
	}


	public void ReduceDurability()
	{
		for(int i=0; i<armorPackageEntry.Length; ++i)
		{
			if(armorPackageEntry[i].id != -1)
			{
				armorPackageEntry[i].ReduceDurability();
				// A worn-out piece loses one from its count, and once the count reaches zero the
				// slot is emptied.
				if(armorPackageEntry[i].durability <= 0)
					armorPackageEntry[i].count--;

				if(armorPackageEntry[i].count <= 0)
					UnequipArmor(i);
			}
		}
	}

	private bool UnequipArmor(int index)
	{
		// Unequip the same kind of armor first
		if(index >= 0 && index < armorProperties.Length)
		{
			if(armorPackageEntry[index].id < 0) return false;

			int actuallyAdd = World.instance.itemPackage.AddItem(armorPackageEntry[index].id, armorPackageEntry[index].count, armorPackageEntry[index].durability);
			// AddItem returns how many it took; if that is fewer than the slot holds, the slot
			// stays as it was and false is returned.
			if( armorPackageEntry[index].count > actuallyAdd) return false;

			if(armorProperties[index] != null)
			{
				totalArmorDefense -= armorProperties[index].defense;
				menuManStatus.SetDefenseLevel(totalArmorDefense);
			}
			
			armorProperties[index] = null;
			armorPackageEntry[index].Clone(ItemPackageEntry.emptyPackageEntry);
			
			cytarenVib_MaterialController.ChangeMaterial(index, ItemMaterial.None);

			return true;
		}

		return false;
		
	}
}
