using System;
using UnityEngine;

/// <summary>
/// One item slot in the HUD or a package window: icon button, count, durability bar.
/// </summary>
public class NewUIItemPackageEntry : MonoBehaviour
{
    public UISprite imgBt;
    public UILabel txtNum;
    public UIDurabilityBar durabilityBar;

    public void Show() { throw new NotImplementedException(); }

    public void Hide() { throw new NotImplementedException(); }

    public void SetSelected() { throw new NotImplementedException(); }

    public void SetUnselected() { throw new NotImplementedException(); }

    public bool IsSelected() { throw new NotImplementedException(); }

    public void SetDepthUp() { throw new NotImplementedException(); }

    public void ResetDepth() { throw new NotImplementedException(); }
}
