/// <summary>
/// Tutorial step that resumes the tutorial enemy, ends once the player is below full health, and
/// then stops all enemy actions.
/// </summary>
public class TutorialGetAttacked : Tutorial
{

    public override bool CheckComplete()
    {
        return !MonoInstance<World>.instance.obleTro_Man.IsFullHealth;
    }

    public override void Enter()
    {
        MonoInstance<TutorialManager>.instance.entityEnemy.ResumeAction();
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.entityEnemy.StopAllAction(false);
    }

}
