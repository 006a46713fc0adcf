using System;
using UnityEngine;

/// <summary>
/// Activates a world object once its restored parameters allow it.
/// </summary>
public class CWorldObjectActivate : MonoBehaviour
{
    public void TryActivate()
    {
        throw new NotImplementedException();
    }
}
