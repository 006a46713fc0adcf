/// <summary>
/// Tutorial step: attack the enemy with the held weapon.
/// </summary>
public class TutorialAttack : Tutorial
{
    public TutorialAttack()
    {
    }

    public override void Enter()
    {
        // A tap on the enemy strikes it with the sword in hand; the enemy fights back meanwhile.
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<TutorialManager>.instance.entityEnemy.ResumeAction();
    }

    public override bool CheckComplete()
    {
        return MonoInstance<TutorialManager>.instance.entityEnemy.GetHealth() <= 0f;
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
    }
}
