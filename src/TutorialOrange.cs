/*
 * Adds 50 oranges to the item package, refreshes the playing UI and shows a centred message. The
 * step completes on the first touch or left mouse press that comes at least DURATION_TIME after
 * Enter, and OnComplete closes the message.
 */
using UnityEngine;

public class TutorialOrange : Tutorial 
{
	private Message messageEntry;
	private const float DURATION_TIME = 1.0f;
	private float startTime;

	public TutorialOrange()
	{
	}

	public override bool CheckComplete()
	{
		if(MonoInstance<TimeManager>.instance.time - startTime < DURATION_TIME)
		{
			return false;
		}
		
		// touchCount counts any touch currently held, while GetMouseButtonDown is true only in the
		// frame the button goes down.
		if(Input.touchCount <= 0 && !Input.GetMouseButtonDown(0))
		{
			return false;
		}
		
		return true;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		startTime = MonoInstance<TimeManager>.instance.time;
		MonoInstance<World>.instance.itemPackage.AddItem(Item.orange.id, 50, -1);
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshPanel();
	}
	
	public override void OnComplete()
	{		
		messageEntry.ShowOver();
	}
}
