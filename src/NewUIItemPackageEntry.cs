using UnityEngine;

/// <summary>
/// One item slot in the HUD or a package window: icon button, count, durability bar and the
/// highlight of a selected slot. Hide empties the slot (icon off, count and bar hidden); the slot
/// itself stays, so it can still be tapped.
/// </summary>
public class NewUIItemPackageEntry : MonoBehaviour
{
    public UISprite imgBt;
    public UILabel txtNum;
    public UIDurabilityBar durabilityBar;
    public GameObject ojSelected;

    public void Show()
    {
        imgBt.enabled = true;
        NGUITools.SetActive(txtNum.gameObject, true);
    }

    public void Hide()
    {
        imgBt.enabled = false;
        NGUITools.SetActive(txtNum.gameObject, false);
        if (durabilityBar != null)
        {
            durabilityBar.Hide();
        }
    }

    public void SetSelected()
    {
        NGUITools.SetActive(ojSelected, true);
    }

    public void SetUnselected()
    {
        NGUITools.SetActive(ojSelected, false);
    }

    public bool IsSelected()
    {
        return ojSelected.activeSelf;
    }

    /// <summary>
    /// Raises the slot above the tutorial mask; ResetDepth takes the same 21 off.
    /// </summary>
    public void SetDepthUp()
    {
        imgBt.depth += 21;
        txtNum.depth += 21;
    }

    public void ResetDepth()
    {
        imgBt.depth -= 21;
        txtNum.depth -= 21;
    }

    /// <summary>
    /// Shows one package slot: its icon and count, and the durability bar when it is worn; an
    /// empty slot or an item with no icon is hidden.
    /// </summary>
    public void SetEntry(ItemPackageEntry entry)
    {
        if (entry == null || entry.id < 0 || string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[entry.id]))
        {
            Hide();
            return;
        }
        Show();
        imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[entry.id];
        txtNum.text = entry.count.ToString();
        if (durabilityBar != null)
        {
            if (entry.maxDurability > 0 && entry.maxDurability != entry.durability)
            {
                durabilityBar.Show();
                durabilityBar.SetDurability((float)entry.durability / (float)entry.maxDurability);
            }
            else
            {
                durabilityBar.Hide();
            }
        }
    }
}
