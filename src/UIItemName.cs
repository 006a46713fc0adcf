using UnityEngine;

/// <summary>
/// The name of the item selected in the tool tab.
/// </summary>
public class UIItemName : MonoBehaviour
{
}
