/*
 * Drives a UISprite's fill as a cooldown gauge: Update feeds draw_fill in 0.1-second steps, so an
 * empty gauge fills in about m_f_time seconds, and an optional object is shown once when the gauge
 * is full. draw_death empties the gauge, tints the parent red and stops filling. draw_init refills
 * it and tints the parent grey, and draw_zero empties a full gauge.
 */
using UnityEngine;
using UnityEngine.UI;

public class M_FILLAMOUNT : MonoBehaviour {

	public UISprite us;
	public float m_f_time = 15.0f;
	public float m_f_fillAmount;
	float t1;
	float t2 = 0.1f;
	public bool m_b_death;
	public bool m_special_active;
	public bool m_fill_max;
	public GameObject m_obj_autoring;

	void Awake()
	{
		m_b_death = false;
		m_special_active = true;
		m_fill_max = false;

		us = transform.GetComponent<UISprite>();
	}

	public void draw_fill(float a_param)
	{
		if (us.fillAmount < 1)
		{
			// Example: with m_f_time 15, each 0.1 step adds about 0.0067, so roughly 150 steps
			// take the fill from 0 to full.
			us.fillAmount += a_param / m_f_time;
			m_f_fillAmount = us.fillAmount;
		}
		else
		{
			if (m_obj_autoring != null && !m_fill_max)
			{
				m_obj_autoring.SetActive(true);
				m_fill_max = true;
			}
		}
	}

	public void draw_death()
	{
		us.fillAmount = 0;
		m_f_fillAmount = 0;

		if (m_obj_autoring != null)
		{
			m_obj_autoring.SetActive(false);
		}

		us.transform.parent.transform.GetComponent<UISprite>().color = new Color32(255, 0, 0, 255);
		m_b_death = true;
	}

	public void draw_init()
	{
		us.fillAmount = 1;
		// Setting m_fill_max here stops draw_fill from showing the object until draw_max_check
		// clears the flag.
		m_fill_max = true;
		m_b_death = false;

		us.transform.parent.transform.GetComponent<UISprite>().color = new Color32(81, 81, 81, 255);
	}

	public void draw_max_check()
	{
		if (m_obj_autoring != null && us.fillAmount < 1)
		{
			m_obj_autoring.SetActive(false);
		}
		else if (m_obj_autoring != null && us.fillAmount >= 1)
		{
			m_obj_autoring.SetActive(true);
		}

		m_fill_max = false;
	}

	public void draw_zero()
	{
		if (us.fillAmount >= 1)
		{
			us.fillAmount = 0;
			m_f_fillAmount = 0;

			if (m_obj_autoring != null)
			{
				m_obj_autoring.SetActive(false);
				m_fill_max = false;
			}
		}
	}

	void Update()
	{
		if (!m_b_death)
		{
			if (m_special_active)
			{
				t1 += Time.deltaTime;

				if (t1 > t2)
				{
					draw_fill(t2);
					t1 = 0;
				}
			}
		}
	}
}
