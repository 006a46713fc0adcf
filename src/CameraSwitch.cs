/*
 * Each NextCamera call activates only the next object, wrapping to index 0 after the last, and
 * shows the active object's name in text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	public Text text;

	int m_CurrentActiveObject;

	void OnEnable()
	{
		text.text = objects[m_CurrentActiveObject].name;
	}

	public void NextCamera()
	{
		var nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

		for (var i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(i == nextactiveobject);
		}

		m_CurrentActiveObject = nextactiveobject;
		text.text = objects[m_CurrentActiveObject].name;

	}
}
