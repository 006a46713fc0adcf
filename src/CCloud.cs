using UnityEngine;

public class CCloud : MonoBehaviour {
	

	// Update is called once per frame
	void Update ()
	{
	// Moves a fixed step per frame, so speed depends on frame rate.
	transform.Translate(Vector3.forward*0.01f);
	}
}
