using UnityEngine;

public class CClickableObjectActivator : MonoBehaviour {
public string objectToACtivateName;

	void MouseClick()
	{
		// GameObject.Find returns only active objects, so the target must already be active.
		GameObject go = GameObject.Find(objectToACtivateName);
		if (go) 
		{
			go.SetActive(true);
		}
	}
}
