// Replacement for the NGUI kit's UIWidget: the base of the drawn widgets (label, sprite), holding
// colour, alpha, depth and size. Nothing is drawn here; the values are kept for the game and the host.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = UIAtlas.placeholder_size;
	public int height = UIAtlas.placeholder_size;

	// Alpha of the colour (TweenAlpha drives it).
	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	// The placeholder art has one fixed size, so every widget takes that size.
	public virtual void MakePixelPerfect()
	{
		width = UIAtlas.placeholder_size;
		height = UIAtlas.placeholder_size;
	}
}
