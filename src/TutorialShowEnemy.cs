/*
 * Tutorial step that shows a small message at the top and spawns a snowman at the position given
 * to the constructor, turned to face the player and playing its walk animation. The step waits
 * until at least one second has passed, then finishes on the next touch or mouse press. OnComplete
 * closes the message.
 */
using UnityEngine;

public class TutorialShowEnemy : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;
    Vector3 spawnPosition;

    float startTime;

    public TutorialShowEnemy(Vector3 position)
    {
        description = GlobalStringManager.dict["tutorial_show_enemy"];
        spawnPosition = position;
    }

    public override bool CheckComplete()
    {
        // startTime is set in Enter, so a tap within the first second, for example at 0.4 s, is
        // ignored.
        if (TimeManager.instance.time - startTime < DURATION_TIME)
            return false;
        if (!(Input.touchCount > 0 || Input.GetMouseButtonDown(0)))
            return false;
        return true;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
        startTime = TimeManager.instance.time;
        {
            // set up enemy
            Quaternion rotation = Quaternion.LookRotation(World.instance.cytarenVib_Man.pos - spawnPosition);
            TutorialManager.instance.entityEnemy = AnimalCreator.instance.Create(new AnimalCreateRequest(AnimalType.snowman, spawnPosition, rotation, 1));

            TutorialManager.instance.entityEnemy.StopAllAction(false);
            TutorialManager.instance.entityEnemy.animationController.PlayAnimWalk();
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
