using System;

/// <summary>
/// The arrows that point the player at places of interest.
/// </summary>
public class IndicatorManager : MonoInstance<IndicatorManager>
{
    public void ShowIndicator() { throw new NotImplementedException(); }

    public void HideIndicator() { throw new NotImplementedException(); }

    public void ResetPositionByCenterAxis() { throw new NotImplementedException(); }
}
