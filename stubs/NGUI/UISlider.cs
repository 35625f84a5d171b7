// Replacement for the NGUI kit's UISlider: a bar holding a value from 0 to 1; `value` and the older
// name `sliderValue` are the same value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float m_value = 1f;

	public float value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}

	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}
