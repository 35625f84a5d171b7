// Replacement for the NGUI kit's UITweener: the base of the tweens. While enabled it moves a factor
// from 0 to 1 (or back, when played in reverse) over `duration` seconds after `delay`, giving each
// step to the subclass; at the end it stops (enabled = false) and sends the method `callWhenFinished`
// to `eventReceiver` by SendMessage.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float m_factor;
	bool m_forward = true;
	float m_delay_left = -1f;

	public void Play()
	{
		Play(true);
	}

	public void Play(bool a_forward)
	{
		m_forward = a_forward;
		m_delay_left = delay;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	// Puts the value back at the start of the current direction.
	public void ResetToBeginning()
	{
		m_factor = m_forward ? 0f : 1f;
		m_delay_left = delay;
		Sample(m_factor);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (m_delay_left < 0f)
			m_delay_left = delay;
		if (m_delay_left > 0f)
		{
			m_delay_left -= dt;
			if (m_delay_left > 0f)
				return;
			dt = -m_delay_left;
			m_delay_left = 0f;
		}
		float step = duration > 0f ? dt / duration : 1f;
		m_factor = Mathf.Clamp01(m_factor + (m_forward ? step : -step));
		Sample(m_factor);
		if ((m_forward && m_factor >= 1f) || (!m_forward && m_factor <= 0f))
			finish();
	}

	void finish()
	{
		enabled = false;
		m_delay_left = -1f;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished);
	}

	// Starts the tween at once from its beginning (the static Begin helpers use it).
	protected void begin_now()
	{
		m_forward = true;
		m_factor = 0f;
		m_delay_left = delay;
		enabled = true;
		if (duration <= 0f)
		{
			m_factor = 1f;
			Sample(1f);
			finish();
		}
	}

	// Applies the tween at factor a_factor (0 = from, 1 = to).
	protected abstract void Sample(float a_factor);
}
