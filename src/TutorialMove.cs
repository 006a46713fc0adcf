/*
 * Movement tutorial step. Enter places a cutout mask over the joystick and allows moving but not
 * rotating. CheckComplete adds the distance walked on each poll until it exceeds the required
 * amount, and both masks close as soon as any movement is seen. OnComplete closes the masks and
 * message, deactivates every forbid plane, opens a block region and changes the item package.
 */
using UnityEngine;

public class TutorialMove : Tutorial
{
	protected float distanceMoved;

	protected float distanceNeedMove;

	protected Vector3 lastPosition;

	protected Unnamed messageEntry;

	public TutorialMove(float distance)
	{
		distanceNeedMove = distance;
		description = GlobalStringManager.dict["tutorial_move"];
	}

	public override bool CheckComplete()
	{
		// Adds the distance from the last polled position, so moving 0.4 and then 0.7 units over
		// two polls gives 1.1. A required distance of 5 needs strictly more than 5.
		distanceMoved += Mathf.Abs(Vector3.Distance(MonoInstance<World>.instance.cytarenVib_Man.transform.position, lastPosition));
		lastPosition = MonoInstance<World>.instance.cytarenVib_Man.transform.position;
		if (distanceMoved > 0f)
		{
			MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
			MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
		}
		return distanceMoved > distanceNeedMove;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
		lastPosition = MonoInstance<World>.instance.cytarenVib_Man.transform.position;
		MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
		NewUIPlaying uiPlaying = MonoInstance<GameSceneController>.instance.uiPlaying;
		uiPlaying.joyStick.Show();
		// Converts the joystick's world position into the tutorial panel's local space, so the
		// cutout sits over the joystick.
		MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(uiPlaying.joyStick.transform.position);
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
	}

	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
		messageEntry.ShowOver();
		for (int i = 0; i < MonoInstance<TutorialManager>.instance.forbidPlaneList.Count; i++)
		{
			MonoInstance<TutorialManager>.instance.forbidPlaneList[i].SetActiveRecursively(false);
		}
		// Sets every block with first coordinate 46–91 and second coordinate 33–120, at third
		// coordinate 64, to Air: 46 × 88 = 4048 blocks.
		for (int i = 46; i <= 91; i++)
		{
			for (int j = 33; j <= 120; j++)
			{
				MonoInstance<World>.instance.cytarenVib_Map.SetBlockType(i, j, 64, BlockType.Air);
			}
		}
		MonoInstance<World>.instance.itemPackage.AddItem(80, 80, -1);
		MonoInstance<World>.instance.itemPackage.ClearItemForId(0);
	}
}
