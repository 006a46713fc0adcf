using System;
using UnityEngine;

/// <summary>
/// One recipe in a crafting list.
/// </summary>
public class NewUIItemCraftEntry : MonoBehaviour
{
    public void SetDepthUp() { throw new NotImplementedException(); }

    public void ResetDepth() { throw new NotImplementedException(); }
}
