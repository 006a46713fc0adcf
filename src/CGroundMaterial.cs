/*
 * On Awake, replaces the renderer's material with one picked at random from materials; a null or
 * empty array leaves it unchanged.
 */
using UnityEngine;

public class CGroundMaterial : MonoBehaviour
{
    public Material[] materials;

    private void Awake()
    {
        Renderer rend = GetComponent<Renderer>();
        if (materials != null && materials.Length > 0)
            if (rend.material)
                rend.material = materials[UnityEngine.Random.Range(0, materials.Length)];
    }
}
