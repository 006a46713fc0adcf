using System;
using UnityEngine;

/// <summary>
/// Base of every object the island world keeps and saves: its parameters, and how it sits on the map.
/// </summary>
public class CWorldObjectBase : MonoBehaviour
{
    public CWorldObjectBaseParameters parameters = new CWorldObjectBaseParameters();
    public EWorldObjectBaseType objectType;

    [Header("Building")]
    public bool noNeedToSaveOnMap;

    [Header("Monument placement")]
    public bool searchForSurface;
    public int surfaceBlockX;
    public int surfaceBlockY;
    public bool recoloring;
    public float recolorColor;
    public bool surfaceBlock;

    void Awake()
    {
        AfterAwake();
    }

    public virtual void AfterAwake()
    {
    }

    /// <summary>
    /// Buildings stand on land: any surface but water (0).
    /// </summary>
    public bool CheckIfCanBuildOnThisSurface(float surfaceColor)
    {
        return surfaceColor > 0f;
    }

    public void AddHealth(float amount, GameObject sender)
    {
        parameters.health += amount;
    }
}
