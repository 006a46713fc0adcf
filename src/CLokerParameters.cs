/*
 * Serializable group of four speed values and four range values, defaulting to 0.05 and 0.25,
 * which Unity can show as one inspector field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class CLokerParameters
{
    public float speed_1 = 0.05f;
    public float speed_2 = 0.05f;
    public float speed_3 = 0.05f;
    public float speed_4 = 0.05f;

    public float range_1 = 0.25f;
    public float range_2 = 0.25f;
    public float range_3 = 0.25f;
    public float range_4 = 0.25f;
}
