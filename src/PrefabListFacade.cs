/*
 * Instantiate(index) clones prefabs[index], or, with isInstanceByName set, loads
 * prefabNames[index] from Resources and caches each loaded prefab per index. It returns null when
 * index is at or beyond the length of the array in use.
 */
using UnityEngine;
using System;

[Serializable]
public class PrefabListFacade
{
    public GameObject[] prefabs;
    public string[] prefabNames;
    public bool isInstanceByName;
    GameObject[] loadedPrefabs;

    public GameObject Instantiate(int index)
    {
        if (isInstanceByName)
        {
            if (index >= prefabNames.Length)
            {
                return null;
            }
            else
            {
                // The cache array is created on first use and sized to prefabNames, so each slot
                // loads independently.
                if (loadedPrefabs == null)
                {
                    loadedPrefabs = new GameObject[prefabNames.Length];
                }
				
                if (loadedPrefabs[index] == null)
                {
                    loadedPrefabs[index] = Resources.Load(prefabNames[index]) as GameObject;
                }
                
                return MonoBehaviour.Instantiate(loadedPrefabs[index]) as GameObject;
            }
        }
        else
        {
            if (index >= prefabs.Length)
            {
                return null;
            }
            else
            {
                return MonoBehaviour.Instantiate(prefabs[index]) as GameObject;
            }
        }
    }
}
