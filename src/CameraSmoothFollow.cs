/*
 * Each physics step moves the camera toward the target plus shiftHigh or shiftNormal by
 * SmoothStep(0, 1, lerpTimer) of the gap. A lerpTimer of 0.1 gives 0.028, about 2.8% per step.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float lerpTimer = 0.1f;
	public Vector3 shiftNormal;
	public Vector3 shiftHigh;
	public bool isHigh;

	void FixedUpdate()
	{
		if (target)
		{
			if (isHigh)
			{
				transform.position = Vector3.Lerp(transform.position, target.position + shiftHigh, Mathf.SmoothStep(0, 1, lerpTimer));
			}
			else 
			{
				transform.position = Vector3.Lerp(transform.position, target.position + shiftNormal, Mathf.SmoothStep(0, 1, lerpTimer));
			}
		}
	}
}
