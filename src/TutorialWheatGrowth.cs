/*
 * Tutorial step that waits for the wheat at TutorialManager.WheatPos to grow. Enter fades the
 * black mask and locks all input. GrowUp marks the step as grown; CheckComplete then shows the
 * message once and completes more than two seconds later. OnComplete writes the stored position
 * back.
 */
using UnityEngine;


public class TutorialWheatGrowth : Tutorial
{
    Unnamed messageEntry;

    Vector3i wheatPos;

    bool isGrowedUp = false;
    bool isMessageShown = false;

    float timeFlag;

    public TutorialWheatGrowth(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        if (isGrowedUp)
        {
            if (!isMessageShown)
            {
                messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
                    description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
                isMessageShown = true;
                timeFlag = TimeManager.instance.time;
            }
        }
        return isMessageShown && TimeManager.instance.time - timeFlag > 2f;
    }

    public override void Enter()
    {
        wheatPos = TutorialManager.instance.WheatPos;
        GameSceneController.instance.TweenBlackMask();

        TutorialManager.instance.inputHandler.isRotatable = false;
        TutorialManager.instance.inputHandler.isMovable = false;
        TutorialManager.instance.inputHandler.isInteractable = false;

        isGrowedUp = false;
        isMessageShown = false;
    }


    public void GrowUp()
    {
        // Splits the world position into a 16-wide chunk index and a local offset. For example, x
        // = 37 gives chunk 2, local 5, and x = -1 gives chunk -1, local 15.
        int cx = wheatPos.x >> 4, cz = wheatPos.z >> 4;
        int x = wheatPos.x & 0xF;
        int y = wheatPos.y;
        int z = wheatPos.z & 0xF;

        Chunk ch = World.instance.cytarenVib_Map.GetChunk(cx, cz);
        if (ch.GetBlockType(x, y, z) == BlockType.Wheat)
        {
            ch.SetBlockMetaData(x, y, z, 4);
            ch.markedUpdate = true;
            ch.isBlockDirty = true;
        }

        // This is set even when the block is no longer wheat, so the step still proceeds.
        isGrowedUp = true;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        TutorialManager.instance.WheatPos = wheatPos;
    }
}
