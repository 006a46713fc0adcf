using UnityEngine;

/// <summary>
/// Put this script on each arrow to programmatically control mouse down and mouse up events
/// </summary>
public class UIPlayingFlyButtonEvent : MonoBehaviour 
{
	public InputHandler inputHandler;		// Reference to the InputHandler object to talk to

	void FlyOnDoubleClick(GameObject obj) 
	{
		inputHandler.OnFlyBtnDoubleClick ();
	}

	void Start () 
	{
		GetComponent<UIEventListener>().onDoubleClick = FlyOnDoubleClick;
	}

	void Update () 
	{
	}
}
