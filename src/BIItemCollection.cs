/*
 * Scene component that owns six BIItem arrays (pickables, weapons, structures, recipes, quest
 * items and pet items) and answers lookups by id across them. In Awake it can replace the
 * Inspector-filled arrays with ones built from a JSON text asset under Resources. It then gives
 * each recipe the name, localized texts and stack size of the item its idCraft points at.
 * GetItemById returns the stored item itself, while FillItemParameters copies it into an item the
 * caller supplies. Both methods search the arrays in the same order and stop at the first match,
 * so a duplicate id in a later array is never returned.
 */
using UnityEngine;

public class BIItemCollection : MonoBehaviour 
{
    /// <summary>
    /// When set, Awake loads gameDataFileName, a Resources path given without the file extension.
    /// </summary>
    public bool         loadFromJsonFile;
    public string       gameDataFileName;

    [Header("Коллекции итемов:")]
    public string       jsonFileForUpdate;
    public BIItem[]     pickableCollection;
    public BIItem[]     weaponsCollection;
    public BIItem[]     structuresCollection;
    public BIItem[]     recipesCollection;
    public BIItem[]     questItemsCollection;
    public BIItem[]     petItemsCollection;

    /// <summary>
    /// Result of the last parse; LoadFromJSON fills it and Awake then copies it into the arrays.
    /// </summary>
    JItemsData          loadedData;

    public void Awake()
    {
        if (loadFromJsonFile)
        {
            // If loading fails, the arrays set in the Inspector stay as they are.
            if (LoadFromJSON())
            {
                // Each entry is a new BIItem filled from its JSON record, so sprites and prefabs
                // are loaded from their path strings here; the five loops below do the same for
                // the other arrays.
                pickableCollection = new BIItem[loadedData.pickableCollection.Length];
                for (int i = 0; i < loadedData.pickableCollection.Length; i++)
                {
                    pickableCollection[i] = new BIItem();
                    pickableCollection[i].CopyValuesFrom(loadedData.pickableCollection[i]);
                }

                weaponsCollection = new BIItem[loadedData.weaponsCollection.Length];
                for (int i = 0; i < loadedData.weaponsCollection.Length; i++)
                {
                    weaponsCollection[i] = new BIItem();
                    weaponsCollection[i].CopyValuesFrom(loadedData.weaponsCollection[i]);
                }

                structuresCollection = new BIItem[loadedData.structuresCollection.Length];
                for (int i = 0; i < loadedData.structuresCollection.Length; i++)
                {
                    structuresCollection[i] = new BIItem();
                    structuresCollection[i].CopyValuesFrom(loadedData.structuresCollection[i]);
                }

                recipesCollection = new BIItem[loadedData.recipesCollection.Length];
                for (int i = 0; i < loadedData.recipesCollection.Length; i++)
                {
                    recipesCollection[i] = new BIItem();
                    recipesCollection[i].CopyValuesFrom(loadedData.recipesCollection[i]);
                }

                questItemsCollection = new BIItem[loadedData.questItemsCollection.Length];
                for (int i = 0; i < loadedData.questItemsCollection.Length; i++)
                {
                    questItemsCollection[i] = new BIItem();
                    questItemsCollection[i].CopyValuesFrom(loadedData.questItemsCollection[i]);
                }

                petItemsCollection = new BIItem[loadedData.petItemsCollection.Length];
                for (int i = 0; i < loadedData.petItemsCollection.Length; i++)
                {
                    petItemsCollection[i] = new BIItem();
                    petItemsCollection[i].CopyValuesFrom(loadedData.petItemsCollection[i]);
                }
            }
        }
        
        //fill recipes with item data
        foreach (var recipe in recipesCollection)
        {
            var itemRecipeOutput = GetItemById(recipe.idCraft);
            recipe.name = itemRecipeOutput.name;
            recipe.localizedName = itemRecipeOutput.localizedName;
            recipe.localizedDescription = itemRecipeOutput.localizedDescription;
            recipe.stackMaxSize = 1000;
        }
    }
	
    /// <summary>
    /// Returns false and leaves the item unchanged when no array holds the id. Otherwise it copies
    /// the first match into the item and returns true.
    /// </summary>
    public bool FillItemParameters(int id, BIItem item)
    {
        int iCount = pickableCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (pickableCollection[i].id == id)
            {
                item.CopyValuesFrom(pickableCollection[i]);
                return true;
            }
        }

        iCount = weaponsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (weaponsCollection[i].id == id)
            {
					item.CopyValuesFrom(weaponsCollection[i]);
                    // Weapons are handed out at full durability, so durability 50 gives
                    // durabilityCurrent 50. Items of the other kinds keep whatever current
                    // durability is stored.
                    item.durabilityCurrent = item.durability;
					return true;
            }
        }

        iCount = structuresCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (structuresCollection[i].id == id)
            {
                item.CopyValuesFrom(structuresCollection[i]);
                return true;
            }
        }

        iCount = recipesCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (recipesCollection[i].id == id)
            {
                item.CopyValuesFrom(recipesCollection[i]);
                return true;
            }
        }

        iCount = questItemsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (questItemsCollection[i].id == id)
            {
                item.CopyValuesFrom(questItemsCollection[i]);
                return true;
            }
        }

        iCount = petItemsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (petItemsCollection[i].id == id)
            {
                item.CopyValuesFrom(petItemsCollection[i]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the asset parses and has at least one pickable item. A missing asset
    /// makes text null, and text.ToString() then throws.
    /// </summary>
    public bool LoadFromJSON()
    {
        TextAsset text = Resources.Load(gameDataFileName) as TextAsset;
        string jsonString = text.ToString();
        loadedData = JsonUtility.FromJson<JItemsData>(jsonString);

        if (loadedData != null && loadedData.pickableCollection.Length > 0)
        {
            return true;
        }
        else
        {
            Debug.LogError("Cannot load game data!");
            return false;
        }
    }

    /// <summary>
    /// Returns the stored instance, not a copy, so changes the caller makes show in the collection.
    /// Returns null when no array holds the id.
    /// </summary>
    public BIItem GetItemById(int id)
    {
        int iCount = pickableCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (pickableCollection[i].id == id)
            {
                return pickableCollection[i];
            }
        }

        iCount = weaponsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (weaponsCollection[i].id == id)
            {
                    return weaponsCollection[i];
                
            }
        }

        iCount = structuresCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (structuresCollection[i].id == id)
            {

                return structuresCollection[i];
            }
        }

        iCount = recipesCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (recipesCollection[i].id == id)
            {
                return recipesCollection[i];
            }
        }

        iCount = questItemsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (questItemsCollection[i].id == id)
            {
                return questItemsCollection[i];
            }
        }

        iCount = petItemsCollection.Length;
        for (int i = 0; i < iCount; i++)
        {
            if (petItemsCollection[i].id == id)
            {
                return petItemsCollection[i];
            }
        }

        return null;
    }

	/// <summary>
	/// Reads only when the name is longer than two characters, and replaces loadedData with the new
	/// parse.
	/// </summary>
	public void UpdateDataFromJSON()
	{
		if (jsonFileForUpdate.Length > 2)
		{
			TextAsset text = Resources.Load(jsonFileForUpdate) as TextAsset;
			string jsonString = text.ToString();
			loadedData = JsonUtility.FromJson<JItemsData>(jsonString);

			if (loadedData != null && loadedData.pickableCollection.Length > 0)
			{
			}
		}
	}
} 
