/*
 * Serializable crafting ingredient: an item id and how many of that item are needed.
 */
using System;

[Serializable]
public class BIItemIngridient
{
    public int id;
    public int count;
}
