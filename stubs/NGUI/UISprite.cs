// Replacement for the NGUI kit's UISprite: a sprite widget; keeps the atlas, the sprite name and the
// fill amount (colour, depth and size come from UIWidget).
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
}
