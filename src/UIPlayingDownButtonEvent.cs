using UnityEngine;

/// <summary>
/// Put this script on each arrow to programmatically control mouse down and mouse up events
/// </summary>
public class UIPlayingDownButtonEvent : MonoBehaviour 
{
	public InputHandler inputHandler;		// Reference to the InputHandler object to talk to

	/// <summary>
	/// Forwards both press and release, so flying down lasts while the button is held.
	/// </summary>
	void ButtonPress(GameObject go, bool isPressed)
    {
		inputHandler.OnFlyDown (isPressed);
	}

	void Start () 
	{
		// Register this button with the event listener
		UIEventListener listener = gameObject.GetComponent<UIEventListener>();
		// Needs a UIEventListener on the same object; without one this line throws.
		listener.onPress = ButtonPress;
	}

	void Update () 
	{
	}
}
