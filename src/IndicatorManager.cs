using UnityEngine;

/// <summary>
/// The arrows that point the player at places of interest. They stand under this object in map
/// coordinates, so it sits at minus centerAxis.
/// </summary>
public class IndicatorManager : MonoInstance<IndicatorManager>
{
    public void ShowIndicator()
    {
        base.gameObject.SetActive(GlobalData.showIndicator);
    }

    public void HideIndicator()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the arrows on their places when the floating origin moves.
    /// </summary>
    public void ResetPositionByCenterAxis()
    {
        base.transform.position = -(Vector3)MonoInstance<World>.instance.centerAxis;
    }
}
