// Stands in for NGUI's UIBasicSprite and UISprite: keep the atlas, sprite name and fill amount.
public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}
