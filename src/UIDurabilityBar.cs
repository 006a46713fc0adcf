using System;
using UnityEngine;

/// <summary>
/// The bar under a tool's icon that shows its durability left.
/// </summary>
public class UIDurabilityBar : MonoBehaviour
{
    public void Show() { throw new NotImplementedException(); }

    public void Hide() { throw new NotImplementedException(); }

    public void SetDurability(float ratio) { throw new NotImplementedException(); }
}
