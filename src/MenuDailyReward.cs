/// <summary>
/// The daily reward window. Closing it redraws the menu's money, which a reward changes.
/// </summary>
public class MenuDailyReward : NewUIBase
{
    public override void Hide()
    {
        base.Hide();
        MonoInstance<S_MainMenuController>.instance.RefreshMoney();
    }
}
