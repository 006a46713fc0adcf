/*
 * Tutorial step that asks the player to collect a number of stone blocks. Enter shows the message
 * with the pickaxe icon, shows the joystick and unlocks rotation, movement and interaction.
 * CheckComplete shows the short package bar the first time any stone is held, then finishes once
 * the count reaches the target. OnComplete removes the forbid planes and clears a fixed block
 * area.
 */
using UnityEngine;

using System.Collections.Generic;
public class TutorialStoneCollect : Tutorial
{
    Unnamed messageEntry;

    bool isShowPackage = false;

    int itemCount;
    int itemID;

    public TutorialStoneCollect(int count)
    {
        // The count is filled into the localized text's {0} placeholder.
        description = string.Format(
            GlobalStringManager.dict["tutorial_collect_stone"], count);
        itemCount = count;
    }

    public override bool CheckComplete()
    {
        // show short packge
        if (!isShowPackage && World.instance.itemPackage.GetItemCount(itemID) > 0)
        {
            GameSceneController.instance.uiPlaying.ShowShortPackage();
            GameSceneController.instance.uiPlaying.imgPackage.gameObject.active = false;
            isShowPackage = true;
        }

        return World.instance.itemPackage.GetItemCount(itemID) >= itemCount;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIItemIconFactory.instance.spriteNames[Item.darkIronPickaxe.id], UIMessage.MessagePosition.Top);

        // enable player control
        GameSceneController.instance.uiPlaying.joyStick.Show();
        TutorialManager.instance.inputHandler.isRotatable = true;
        TutorialManager.instance.inputHandler.isMovable = true;
        TutorialManager.instance.inputHandler.isInteractable = true;

        // itemID is set here rather than in the constructor, so CheckComplete depends on Enter
        // having run first.
        itemID = Block.stone.blockID;

        isShowPackage = false;
        {
            GameSceneController.instance.uiPlaying.buttonMask.active = true;
            GameSceneController.instance.uiPlaying.buttonMask.active = false;
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        {// remove forbid plane
            // After every forbid plane is deactivated, the loops below set Air for x 46–91 and z
            // 33–120, with 64 as the third argument. That is 46 × 88 = 4048 calls.
            List<GameObject> list = TutorialManager.instance.forbidPlaneList;
            for (int i = 0; i < list.Count; i++)
                list[i].SetActiveRecursively(false);
            // set spacec to no block
            for (int x = 46; x <= 91; x++)
                for (int z = 33; z <= 120; z++)
                        World.instance.cytarenVib_Map.SetBlockType(x, z, 64, BlockType.Air);
        }
    }
}
