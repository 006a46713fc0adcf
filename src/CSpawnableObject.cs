/*
 * On Start, when randomizePositionOnSpawn is set, adds -1 to 1 to every scale axis, shifts the
 * object up to 1 unit on X and Z, and spins it about world Y.
 */
using UnityEngine;

public class CSpawnableObject : MonoBehaviour {

	public bool randomizePositionOnSpawn = false;
    public float cellSpawnType = 0.25f;
	public int spawnChance = 10;

	void Start () {
		if (randomizePositionOnSpawn) {
			float scaleShift = UnityEngine.Random.Range (-1.0f, 1.0f);
            transform.localScale += new Vector3(scaleShift, scaleShift, scaleShift);
            transform.position += new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f));
            transform.Rotate(new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0f), Space.World);
        }
    }
}
