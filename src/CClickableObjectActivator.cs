using UnityEngine;

public class CClickableObjectActivator : MonoBehaviour {
public string objectToACtivateName;

	void MouseClick()
	{
		// GameObject.Find returns only active objects, so inactive targets are searched for separately.
		GameObject go = GameObject.Find(objectToACtivateName);
		if (!go) go = FindInactive(objectToACtivateName);
		if (go) 
		{
			go.SetActive(true);
		}
	}

	private static GameObject FindInactive(string objectName)
	{
		foreach (GameObject candidate in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			if (candidate.name == objectName && candidate.scene.IsValid())
				return candidate;
		}
		return null;
	}
}
