/*
 * Holds a prefab reference attached to a monument part object.
 */
using UnityEngine;

public class CMonumentPartItem : MonoBehaviour
{
    public GameObject prefab;
}
