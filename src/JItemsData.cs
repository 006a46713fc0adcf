using System;

/// <summary>
/// The item catalogue as BIItemCollection reads it from its JSON file.
/// </summary>
[Serializable]
public class JItemsData
{
    public JItemData[] pickableCollection;
    public JItemData[] weaponsCollection;
    public JItemData[] structuresCollection;
    public JItemData[] recipesCollection;
    public JItemData[] questItemsCollection;
    public JItemData[] petItemsCollection;
}
