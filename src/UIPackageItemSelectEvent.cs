using UnityEngine;

/// <summary>
/// A tap on an item of the tool tab (this object is the entry's icon button) selects it.
/// </summary>
public class UIPackageItemSelectEvent : MonoBehaviour
{
    public NewUITabTool uiTabtool;

    private void OnClick()
    {
        uiTabtool.SetSelect(base.transform.parent.GetComponent<NewUIItemPackageEntry>());
    }
}
