using UnityEngine;

/// <summary>
/// The bar under a tool's icon that shows its durability left: imgFore's fill is the share left.
/// </summary>
public class UIDurabilityBar : MonoBehaviour
{
    public UISprite imgFore;

    public void Show()
    {
        NGUITools.SetActive(base.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(base.gameObject, false);
    }

    public void SetDurability(float ratio)
    {
        imgFore.fillAmount = ratio;
    }
}
