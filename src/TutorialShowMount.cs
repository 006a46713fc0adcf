/*
 * Tutorial step that locks player input and turns the view toward the entity to be tamed. If
 * TutorialManager has no such entity yet, Enter spawns a horse at a fixed spot facing the player,
 * plays its walk animation, then looks the entity up by the constructor's id. The target is the
 * entity's position raised by half its height. The look rotation from the camera to that point is
 * applied in OnComplete.
 */
using UnityEngine;

public class TutorialShowMount : Tutorial
{
    int entityID;

    float startTime;
    Vector3 targetPosition;
    Quaternion targetRotation;

    public TutorialShowMount(int id)
    {
        entityID = id;
    }

    public override bool CheckComplete()
    {
        float deltaAngle = Quaternion.Angle(World.instance.cytarenVib_Man.GetRotation(), targetRotation);
        // The step stays incomplete only while the view is one degree or more off and less than a
        // second has passed, so it ends after about one second at most.
        if (deltaAngle >= 1 && TimeManager.instance.time - startTime < 1f)
            return false;
        return true;
    }

    public override void Enter()
    {
        TutorialManager.instance.inputHandler.isRotatable = false;
        TutorialManager.instance.inputHandler.isMovable = false;
        TutorialManager.instance.inputHandler.isInteractable = false;

        if (TutorialManager.instance.entityToBeTamed == null)
        {
            // set up enemy
            Quaternion rotation = Quaternion.LookRotation(World.instance.cytarenVib_Man.pos - new Vector3(54.5f, 33, 70.5f));
            TutorialManager.instance.entityEnemy = AnimalCreator.instance.Create(new AnimalCreateRequest(AnimalType.horse, new Vector3(54.5f, 33, 70.5f), rotation, 1));

            TutorialManager.instance.entityEnemy.StopAllAction(false);
            TutorialManager.instance.entityEnemy.animationController.PlayAnimWalk();
            
            TutorialManager.instance.entityToBeTamed = AnimalCreator.instance.GetTargetEntity(this.entityID);
        }

        targetPosition = TutorialManager.instance.entityToBeTamed.pos;
        targetPosition.y += TutorialManager.instance.entityToBeTamed.Height / 2;


        // stop entity action
        TutorialManager.instance.entityToBeTamed.StopAllAction(true);

        startTime = TimeManager.instance.time;
        World.instance.cytarenVib_Man.StopMove();

        Vector3 cameraPos = World.instance.cytarenVib_Man.camTransform.position;
        Vector3 direction = targetPosition - cameraPos;
        targetRotation = Quaternion.LookRotation(direction);
    }

    public override void OnComplete()
    {
        World.instance.cytarenVib_Man.SetRotation(targetRotation);
    }
}
