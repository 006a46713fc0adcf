/*
 * Every checkTimer seconds, sets the material's _XRayColor to the near or away color, depending on
 * whether the player is within glowDistance. Each round waits and then starts a new CheckGlow
 * coroutine instead of looping; OnDisable stops the chain and OnEnable starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CItemGlowNearPlayer : MonoBehaviour
{
    [HideInInspector] public CGameManager gameManager;
    public Color nearPlayerXRayColor;
    public Color awayFromPlayerXRayColor;

    Material itemMaterial;
    public GameObject graphicObject;

    float checkTimer = 2f;

    float glowDistance = 5.0f;

    void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        Renderer rend = graphicObject.GetComponent<Renderer>();
        if (rend != null)
        {
            // Renderer.material returns a per-renderer instance, so the color change affects only
            // this item.
            itemMaterial = rend.material;
        }
    }
    void OnEnable()
    {
        StartCoroutine(CheckGlow());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator CheckGlow()
    {
        if (itemMaterial != null)
        {
            if (Vector3.Distance(gameManager.playerObject.transform.position, transform.position) < glowDistance)
            {
                itemMaterial.SetColor("_XRayColor", nearPlayerXRayColor);
            }
            else
            {
                itemMaterial.SetColor("_XRayColor", awayFromPlayerXRayColor);
            }
            yield return new WaitForSeconds(checkTimer);
            StartCoroutine(CheckGlow());
        }
        else
        {
            // Without a material, the check ends here and is not repeated.
            yield return null;
        }
    }
}
