/*
 * Serializable pair of an item id and a count.
 */
using System;
using UnityEngine;

[Serializable]
public class BIITemShort
{
    public int id;
    public int count;
}
