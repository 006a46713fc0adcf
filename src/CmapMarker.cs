/*
 * Serializable map marker description with ids, sprite, name, prefab and runtime references hidden
 * from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class CmapMarker  {

    public int id;
    public int revealId;
    public Sprite sprite;
    public string name;

    public GameObject prefab;
    [HideInInspector] public GameObject worldObject;
    [HideInInspector] public Animator animator;
    [HideInInspector] public Image image;
    [HideInInspector] public GameObject wathedObject;
    /// <summary>
    /// Only id, sprite and prefab are copied; other fields keep their values.
    /// </summary>
    public void copyFrom(CmapMarker from)
    {
        id = from.id;
        sprite = from.sprite;
        prefab = from.prefab;
    }

}
