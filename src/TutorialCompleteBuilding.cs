/*
 * Tutorial step that finishes when every listed hole position has had a New_Wood_23 block placed
 * in it. holesCompleteList runs parallel to holesPositionList, holding one flag per hole that
 * starts false. CheckBuildingComplete sets a hole's flag on a matching placement and recomputes
 * isCompleted. CheckAndRevert clears the flag for a given position. Enter and CheckAndRevert mark
 * the hole blocks on the map for update.
 */
using System.Collections.Generic;

public class TutorialCompleteBuilding : Tutorial
{

    UIMessage.MessageEntry messageEntry;
    List<Vector3i> holesPositionList;
    List<bool> holesCompleteList;
    bool isCompleted;

    public TutorialCompleteBuilding(List<Vector3i> holesList)
    {
        description = GlobalStringManager.dict["tutorial_complete_building"];
        holesPositionList = holesList;
        holesCompleteList = new List<bool>();
        for (int i = 0; i < holesPositionList.Count; i++)
        {
            holesCompleteList.Add(false);
        }
    }

    /// <summary>
    /// Every matching entry is reset, so duplicate positions are all reverted; isCompleted itself
    /// is not recomputed here.
    /// </summary>
    public void CheckAndRevert(Vector3i position)
    {
        var obleTro_Map = MonoInstance<World>.instance.obleTro_Map;
        for (int i = 0; i < holesPositionList.Count; i++)
        {
            if (holesPositionList[i] == position)
            {
                Vector3i pos = holesPositionList[i];
                obleTro_Map.MarkBlockUpdate(pos.x, pos.y, pos.z);
                holesCompleteList[i] = false;
            }
        }
    }

    public void CheckBuildingComplete(BlockType blockType, Vector3i position)
    {
        // Placements of any other block type are ignored and leave isCompleted unchanged.
        if (blockType == BlockType.New_Wood_23)
        {
            isCompleted = true;
            // Starts true, and any hole still unfilled turns it false; with an empty hole list,
            // the first wood placement completes the step.
            for (int i = 0; i < holesPositionList.Count; i++)
            {
                if (holesPositionList[i] == position)
                    holesCompleteList[i] = true;

                if (!holesCompleteList[i])
                    isCompleted = false;
            }
        }
    }

    public override bool CheckComplete()
    {
        return isCompleted;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, MonoInstance<UIItemIconFactory>.instance.spriteNames[(int)Block.stone.blockID], UIMessage.MessagePosition.Top);

        FillHolesWithShadowBlock();
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        // Reset on entry; only CheckBuildingComplete sets it back to true.
        isCompleted = false;
    }

    private void FillHolesWithShadowBlock()
    {
        var obleTro_Map = MonoInstance<World>.instance.obleTro_Map;
        for (int i = 0; i < holesPositionList.Count; i++)
        {
            Vector3i pos = holesPositionList[i];
            obleTro_Map.MarkBlockUpdate(pos.x, pos.y, pos.z);
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
