// Replacement for the NGUI kit's TweenAlpha: fades the alpha of the widget (label or sprite) on its
// object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float a_factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = Mathf.Lerp(from, to, a_factor);
	}
}
