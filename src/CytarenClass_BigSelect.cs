/// <summary>
/// The big panel showing the world picked in the world list, which the Play button enters.
/// </summary>
public class CytarenClass_BigSelect : MonoInstance<CytarenClass_BigSelect>
{
    public UISelectWorldEntry uISelectWorldEntry;
    public UILabel txtName;
    public UILabel txtMode;
    public UILabel txtDifficulty;

    public void setWorldInfo(string name, string mode, string difficulty)
    {
        this.txtName.text = name;
        this.txtMode.text = mode;
        this.txtDifficulty.text = difficulty;
    }
}
