using UnityEngine;

/// <summary>
/// The player's armour look by slot.
/// </summary>
public class EquipMaterialController : MonoBehaviour
{
    // The material each of the five body parts (helmet, chestplate, leggings, gauntlets, ring slots)
    // shows; None is the bare body.
    private ItemMaterial[] materials = new ItemMaterial[5];

    public void ChangeMaterial(int index, ItemMaterial material)
    {
        materials[index] = material;
    }
}
