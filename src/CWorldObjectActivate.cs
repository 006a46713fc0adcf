using UnityEngine;

/// <summary>
/// Activates a world object once its restored parameters allow it.
/// </summary>
public class CWorldObjectActivate : MonoBehaviour
{
    /// <summary>
    /// An object shown by a dialogue (showObject sets boolVarible01) is shown again after loading.
    /// </summary>
    public void TryActivate()
    {
        CWorldObjectBase worldObject = GetComponent<CWorldObjectBase>();
        if (worldObject && worldObject.parameters.boolVarible01)
        {
            gameObject.SetActive(true);
        }
    }
}
