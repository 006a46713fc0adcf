/*
 * Invokes the clicked UnityEvent whenever a MouseClick message reaches this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class CClickableEvent : MonoBehaviour {
	public UnityEvent clicked;

	void MouseClick()
	{
		clicked.Invoke();
	}
}
