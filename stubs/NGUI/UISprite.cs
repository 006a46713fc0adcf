// Stand-in for NGUI's UISprite: keeps its sprite name and fill amount; draws nothing.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
