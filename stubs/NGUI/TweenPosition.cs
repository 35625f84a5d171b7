// Replacement for the NGUI kit's TweenPosition: moves its object's local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float a_factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, a_factor);
	}

	// Moves a_go from where it is to a_pos over a_duration seconds (adds the tween if missing).
	public static TweenPosition Begin(GameObject a_go, float a_duration, Vector3 a_pos)
	{
		TweenPosition tween = a_go.GetComponent<TweenPosition>();
		if (tween == null)
			tween = a_go.AddComponent<TweenPosition>();
		tween.from = a_go.transform.localPosition;
		tween.to = a_pos;
		tween.duration = a_duration;
		tween.begin_now();
		return tween;
	}
}
