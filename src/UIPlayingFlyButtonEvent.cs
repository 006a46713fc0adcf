using UnityEngine;

/// <summary>
/// Put this script on each arrow to programmatically control mouse down and mouse up events
/// </summary>
public class UIPlayingFlyButtonEvent : MonoBehaviour 
{
	public InputHandler inputHandler;		// Reference to the InputHandler object to talk to

	/// <summary>
	/// Not registered with any listener in this class, so it must be wired elsewhere to run.
	/// </summary>
	void FlyOnDoubleClick(GameObject obj) 
	{
		inputHandler.OnFlyBtnDoubleClick ();
	}

	void Start () 
	{
	}

	void Update () 
	{
	}
}
