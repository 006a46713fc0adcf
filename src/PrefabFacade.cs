/*
 * Instantiates a prefab either from a directly assigned reference or, when isInstanceByName is
 * set, from a Resources path that is loaded on first use and cached in loadedPrefab.
 */
using UnityEngine;
using System;

[Serializable]
public class PrefabFacade
{
    public GameObject prefab;
    public string prefabName;
    public bool isInstanceByName;
    GameObject loadedPrefab;

    public GameObject Instantiate()
    {
        if (!isInstanceByName)
        {
            return MonoBehaviour.Instantiate(prefab) as GameObject;
        }
        else
        {
            // Loads only once; later calls reuse the cached prefab.
            if (loadedPrefab == null)
            {
                loadedPrefab = Resources.Load(prefabName) as GameObject;
            }
            return MonoBehaviour.Instantiate(loadedPrefab) as GameObject;
        }
    }
}
