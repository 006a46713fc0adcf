using System;
using UnityEngine;

/// <summary>
/// The player's armour look by slot.
/// </summary>
public class EquipMaterialController : MonoBehaviour
{
    public void ChangeMaterial(int index, ItemMaterial material) { throw new NotImplementedException(); }
}
