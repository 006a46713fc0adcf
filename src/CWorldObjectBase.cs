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

    public bool CheckIfCanBuildOnThisSurface(float surfaceColor)
    {
        throw new NotImplementedException();
    }

    public void AddHealth(float amount, GameObject sender)
    {
        parameters.health += amount;
    }
}
