using UnityEngine;

/// <summary>
/// A tap on an item of the tool tab selects it.
/// </summary>
public class UIPackageItemSelectEvent : MonoBehaviour
{
    public NewUITabTool uiTabtool;
}
