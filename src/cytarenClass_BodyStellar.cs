/*
 * Moves an object on a circle of radius cytarenVib_Distance in the target's Y-Z plane and turns it
 * to face the target.
 */
using UnityEngine;


using UnityEngine.Serialization;


public class cytarenClass_BodyStellar : MonoBehaviour
{
	//CAUTION : Set the initial value of distance.
	[FormerlySerializedAs("distance")]
	public float cytarenVib_Distance = 8.0f;
	
	[FormerlySerializedAs("offset")]
	public float cytarenVib_Offset = 0.0f;

	[FormerlySerializedAs("targetCamera")]
	public Transform cytarenVib_Target_C;
	private Transform tr;


	void Awake ()
	{
		tr = transform;
	}

	public void SetTime (float time)
	{
		// Time 0 puts the body straight below the target, 0.5 at +Z and 1 straight above; 2 units
		// make a full circle.
		float angle = (time + cytarenVib_Offset) * Mathf.PI;
		
		tr.position = new Vector3(
			0.0f,
			-cytarenVib_Distance*Mathf.Cos(angle),
			cytarenVib_Distance*Mathf.Sin(angle)
		) + cytarenVib_Target_C.position;
		
		Vector3 b = cytarenVib_Target_C.position - tr.position;
		
		Quaternion rot = Quaternion.LookRotation(b, Vector3.Cross(b, Vector3.right));
		
		tr.rotation = rot;
	}
}
