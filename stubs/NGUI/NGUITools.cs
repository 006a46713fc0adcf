// Stand-in for NGUI's NGUITools: activation and adding a prefab copy as a child.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab, parent.transform, false);
        go.layer = parent.layer;
        return go;
    }
}
