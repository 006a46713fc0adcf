/*
 * On start, applies the configured render queue to this object's MeshRenderer material, or to its
 * particle system's shared material when there is no MeshRenderer.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

    public int renderQueue;

	void Start () {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (mr == null) {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null) {
                ps.GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
            }
        } else {
            mr.material.renderQueue = renderQueue;
        }
	}
}
