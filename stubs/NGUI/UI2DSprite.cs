// Replacement for the NGUI kit's UI2DSprite: a widget showing an engine Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
