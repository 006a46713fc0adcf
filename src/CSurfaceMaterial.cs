/*
 * Serializable data holding a color set and two float values, editable in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class CSurfaceMaterial
{
    public Color[] colors;
    public float materialWorldLevel;
    public float materialColor = 0.25f;
}
