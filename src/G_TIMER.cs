/*
 * Tracks wall-clock deadlines for a recurring sausage grant, a recurring key grant, a periodic
 * event menu, and three buffs (def, speed, attack). Each buff has one deadline for the ad source
 * and one for the iap source. Deadlines come from UnbiasedTime, are written to PlayerPrefs on
 * pause and quit, and are read back on Start and resume. Update polls on two intervals: the t3
 * interval refreshes the countdown labels and grants elapsed rewards outside a game, and the t4
 * interval clears expired buffs. on_buff_check is the single place that turns buff state into
 * icons, character multipliers and Time.timeScale.
 */
using UnityEngine;

public class G_TIMER : MonoBehaviour
{
	/// <summary>
	/// Set only by the first Awake, so a later instance never replaces it.
	/// </summary>
	public static G_TIMER instance;

	/// <summary>
	/// Buff durations in seconds, passed to AddSeconds. With no initializer they are 0 unless set
	/// elsewhere, and a default deadline of now plus 0 already counts as expired.
	/// </summary>
	public int m_ad_Def;
	public int m_ad_Speed;
	public int m_ad_Attack;
	public int m_iap_Def;
	public int m_iap_Speed;
	public int m_iap_Attack;

	/// <summary>
	/// Countdown labels; the "[ffff00]...[-]" markup in their text colours the word Time.
	/// </summary>
	public UILabel m_label_saussgae;
	public UILabel m_label_key;

	public GameObject m_obj_evenMeneu;

	public GameObject m_obj_defBuff_rotate;
	public GameObject m_obj_speedBuff_rotate;
	public GameObject m_obj_attackBuff_rotate;

	public GameObject m_obj_defBuff_rotate2;
	public GameObject m_obj_speedBuff_rotate2;
	public GameObject m_obj_attackBuff_rotate2;

	/// <summary>
	/// Whether the player has switched a buff on. This is separate from
	/// G_CLIENT_DATA.getset_buff_*, which says whether the buff is owned; a buff takes effect only
	/// when both are set.
	/// </summary>
	public bool m_b_buff_def = false;
	public bool m_b_buff_speed = false;
	public bool m_b_buff_attack = false;

	/// <summary>
	/// When true, label and reward polling stops, and on_buff_check also writes multipliers onto
	/// the game characters.
	/// </summary>
	public bool inGame = false; 

	/// <summary>
	/// The 180 and 1800 second intervals match the "3:00" and "30:00" texts that draw_saussage and
	/// draw_key show on expiry.
	/// </summary>
	private int m_eventTime = 28800; // sec!
	private int m_saussageTime = 180; // sec!
	private int m_keyTime = 1800;

	public bool b_timerStart = false;
	private System.DateTime eventTimerEndTimestamp;
	private System.DateTime saussageTimerEndTimestamp;
	private System.DateTime keyTimerEndTimestamp;

	private System.DateTime buff_ad_def_TimerEndTimestamp;
	private System.DateTime buff_ad_speed_TimerEndTimestamp;
	private System.DateTime buff_ad_attack_TimerEndTimestamp;

	private System.DateTime buff_iap_def_TimerEndTimestamp;
	private System.DateTime buff_iap_speed_TimerEndTimestamp;
	private System.DateTime buff_iap_attack_TimerEndTimestamp;

	/// <summary>
	/// t3_1 and t4_1 accumulate Time.deltaTime until they pass t3_2 or t4_2. If a threshold is left
	/// at 0, its check runs on every frame.
	/// </summary>
	public float t3_1 = 0.0f;
	public float t3_2;

	public float t4_1 = 0.0f;
	public float t4_2;

	void Awake()
	{
		if(instance == null)
			instance = this;
	}

	void Start()
	{
		init_timer();
	}

	void Update()
	{
		// Labels and grants are polled only outside a game, but buff expiry below is checked in
		// both states.
		if(!inGame)
		{
			t3_1 += Time.deltaTime;

			if(t3_1 > t3_2)
			{
				draw_saussage();
				draw_key();
				calc_event();
				// Resetting to zero rather than subtracting drops any overshoot, so polls drift
				// slightly later than the threshold.
				t3_1 = 0.0f;
			}
		}

		t4_1 += Time.deltaTime;

		if(t4_1 > t4_2)
		{
			calc_buff();
			t4_1 = 0.0f;
		}
	}

	/// <summary>
	/// Clears the three toggles, so every buff starts switched off. It then loads each deadline and
	/// runs the catch-up calculations for time spent while the app was closed.
	/// </summary>
	public void init_timer()
	{
		m_b_buff_def = false;
		m_b_buff_speed = false;
		m_b_buff_attack = false;

		// The "TIme" key spellings must match those in OnApplicationPause and OnApplicationQuit
		// exactly, or the stored deadline is never found and a fresh default is used.
		eventTimerEndTimestamp = ReadTimestamp("eventTIme",		UnbiasedTime.Instance.Now().AddSeconds(m_eventTime));
		saussageTimerEndTimestamp = ReadTimestamp("saussageTIme",	UnbiasedTime.Instance.Now().AddSeconds(m_saussageTime));
		keyTimerEndTimestamp = ReadTimestamp("keyTIme",			UnbiasedTime.Instance.Now().AddSeconds(m_keyTime));

		buff_ad_def_TimerEndTimestamp = ReadTimestamp("buff_ad_def_TIme",		UnbiasedTime.Instance.Now().AddSeconds(m_ad_Def));
		buff_ad_speed_TimerEndTimestamp = ReadTimestamp("buff_ad_speed_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_ad_Speed));
		buff_ad_attack_TimerEndTimestamp = ReadTimestamp("buff_ad_attack_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_ad_Attack));

		buff_iap_def_TimerEndTimestamp = ReadTimestamp("buff_iap_def_TIme",			UnbiasedTime.Instance.Now().AddSeconds(m_iap_Def));
		buff_iap_speed_TimerEndTimestamp = ReadTimestamp("buff_iap_speed_TIme",		UnbiasedTime.Instance.Now().AddSeconds(m_iap_Speed));
		buff_iap_attack_TimerEndTimestamp = ReadTimestamp("buff_iap_attack_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_iap_Attack));

		// calc_sassge grants sausages for whole intervals missed beyond the deadline, and calc_key
		// grants keys and restarts its timer.
		calc_sassge();
		calc_event();
		calc_key();

		calc_buff();
	}

	/// <summary>
	/// On pause, writes the same nine keys as OnApplicationQuit. On resume, reads them back and
	/// catches up sausages and keys; the event and buffs are picked up by the next Update poll.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			WriteTimestamp("eventTIme", eventTimerEndTimestamp);
			WriteTimestamp("saussageTIme",	saussageTimerEndTimestamp);
			WriteTimestamp("keyTIme", keyTimerEndTimestamp);

			WriteTimestamp("buff_ad_def_TIme", buff_ad_def_TimerEndTimestamp);
			WriteTimestamp("buff_ad_speed_TIme", buff_ad_speed_TimerEndTimestamp);
			WriteTimestamp("buff_ad_attack_TIme", buff_ad_attack_TimerEndTimestamp);

			WriteTimestamp("buff_iap_def_TIme", buff_iap_def_TimerEndTimestamp);
			WriteTimestamp("buff_iap_speed_TIme", buff_iap_speed_TimerEndTimestamp);
			WriteTimestamp("buff_iap_attack_TIme", buff_iap_attack_TimerEndTimestamp);
		}
		else
		{
			eventTimerEndTimestamp = ReadTimestamp("eventTIme",				UnbiasedTime.Instance.Now().AddSeconds(m_eventTime));
			saussageTimerEndTimestamp = ReadTimestamp("saussageTIme",		UnbiasedTime.Instance.Now().AddSeconds(m_saussageTime));
			keyTimerEndTimestamp = ReadTimestamp("keyTIme",					UnbiasedTime.Instance.Now().AddSeconds(m_keyTime));

			buff_ad_def_TimerEndTimestamp = ReadTimestamp("buff_ad_def_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_ad_Def));
			buff_ad_speed_TimerEndTimestamp = ReadTimestamp("buff_ad_speed_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_ad_Speed));
			buff_ad_attack_TimerEndTimestamp = ReadTimestamp("buff_ad_attack_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_ad_Attack));

			buff_iap_def_TimerEndTimestamp = ReadTimestamp("buff_iap_def_TIme",			UnbiasedTime.Instance.Now().AddSeconds(m_iap_Def));
			buff_iap_speed_TimerEndTimestamp = ReadTimestamp("buff_iap_speed_TIme",		UnbiasedTime.Instance.Now().AddSeconds(m_iap_Speed));
			buff_iap_attack_TimerEndTimestamp = ReadTimestamp("buff_iap_attack_TIme",	UnbiasedTime.Instance.Now().AddSeconds(m_iap_Attack));

			calc_sassge();
			calc_key();
		}
	}

	void OnApplicationQuit()
	{
		WriteTimestamp("eventTIme", eventTimerEndTimestamp);
		WriteTimestamp("saussageTIme",	saussageTimerEndTimestamp);
		WriteTimestamp("keyTIme", keyTimerEndTimestamp);

		WriteTimestamp("buff_ad_def_TIme", buff_ad_def_TimerEndTimestamp);
		WriteTimestamp("buff_ad_speed_TIme", buff_ad_speed_TimerEndTimestamp);
		WriteTimestamp("buff_ad_attack_TIme", buff_ad_attack_TimerEndTimestamp);

		WriteTimestamp("buff_iap_def_TIme", buff_iap_def_TimerEndTimestamp);
		WriteTimestamp("buff_iap_speed_TIme", buff_iap_speed_TimerEndTimestamp);
		WriteTimestamp("buff_iap_attack_TIme", buff_iap_attack_TimerEndTimestamp);
	}

	/// <summary>
	/// Each reset measures from now, not from the old deadline, so time already past the deadline
	/// is discarded.
	/// </summary>
	public void on_eventTIme_reset()
	{
		eventTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_eventTime);
	}

	public void on_saussageTime_reset()
	{
		saussageTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_saussageTime);
	}

	public void on_keyTime_reset()
	{
		keyTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_keyTime);
	}

	/// <summary>
	/// Shows the remaining M:SS, for example 95 s left gives "1:35". On expiry it sends one sausage
	/// and restarts the 180 s deadline. The label is blanked while g_b_sausage_max is set, but the
	/// grant still fires.
	/// </summary>
	public void draw_saussage()
	{
		System.TimeSpan timeDifference = saussageTimerEndTimestamp - UnbiasedTime.Instance.Now();

		if(timeDifference.TotalSeconds > 0)
		{
			if(!G_CLIENT_DATA.instance.g_b_sausage_max)
			{
				// TimeSpan.Minutes is only the minutes component, which is enough because the
				// interval is under an hour.
				m_label_saussgae.text = string.Format("[ffff00]Time[-] {0}:{1:D2}", timeDifference.Minutes, timeDifference.Seconds);
			}
			else
			{
				m_label_saussgae.text = string.Empty;
			}
		}
		else
		{
			if(!G_CLIENT_DATA.instance.g_b_sausage_max)
			{
				m_label_saussgae.text = "[ffff00]Time[-] 3:00";
			}
			else
			{
				m_label_saussgae.text = string.Empty;
			}


			// Granting before resetting keeps the deadline past until the grant has been sent.
			on_sausage_add();
			on_saussageTime_reset();
		}
	}

	/// <summary>
	/// Same display as draw_saussage. On expiry the grant and the restart are left to calc_key,
	/// which also counts any extra whole intervals that were missed.
	/// </summary>
	public void draw_key()
	{
		System.TimeSpan timeDifference = keyTimerEndTimestamp - UnbiasedTime.Instance.Now();
		
		if(timeDifference.TotalSeconds > 0)
		{
			if(!G_CLIENT_DATA.instance.g_b_key_max)
			{
				m_label_key.text = string.Format("[ffff00]Time[-] {0}:{1:D2}", timeDifference.Minutes, timeDifference.Seconds);
			}
			else
			{
				m_label_key.text = string.Empty;
			}
		}
		else
		{
			if(!G_CLIENT_DATA.instance.g_b_key_max)
			{
				m_label_key.text = "[ffff00]Time[-] 30:00";
			}
			else
			{
				m_label_key.text = string.Empty;
			}
			
			calc_key();
		}
	}

	public void on_sausage_add()
	{
		G_CLIENT.instance.send_cs_update_saussage(G_CLIENT_DATA.instance.getset_id, 1);
	}

	/// <summary>
	/// Counts whole 180 s intervals elapsed beyond the deadline, truncating. For example, 400 s
	/// past gives 2. A future deadline gives zero or less, so nothing is sent. It does not reset
	/// the deadline; the next draw_saussage sees it expired, sends 1 more and restarts it.
	/// </summary>
	public void calc_sassge()
	{
		System.TimeSpan timeDifference = UnbiasedTime.Instance.Now() - saussageTimerEndTimestamp;

		int count = (int)(timeDifference.TotalSeconds / m_saussageTime);
		if(count > 0)
		{
			G_CLIENT.instance.send_cs_update_saussage(G_CLIENT_DATA.instance.getset_id, count);
		}
	}

	/// <summary>
	/// Uses the ceiling of remaining time over 1800, and grants 1 - count keys once that is zero or
	/// below. For example, 4000 s past gives ceiling(-2.22) = -2, so i runs over -2, -1 and 0,
	/// granting 3 keys before the reset. 100 s remaining gives 1, so nothing happens.
	/// </summary>
	public void calc_key()
	{
		System.TimeSpan timeDifference = keyTimerEndTimestamp - UnbiasedTime.Instance.Now();
		
		int count = System.Convert.ToInt32(System.Math.Ceiling(timeDifference.TotalSeconds / m_keyTime));
		if(count <= 0)
		{
			for(int i = count; i <= 0; i++)
				G_DB.instance.update_key(1);
			
			on_keyTime_reset();
		}
	}

	/// <summary>
	/// On expiry it opens the event menu once and restarts the 8 h deadline. Several missed
	/// intervals still produce only one opening.
	/// </summary>
	public void calc_event()
	{
		System.TimeSpan timeDifference = eventTimerEndTimestamp - UnbiasedTime.Instance.Now();
		
		if(timeDifference.TotalSeconds <= 0)
		{
			m_obj_evenMeneu.SetActive(true);
			on_eventTIme_reset();
		}
	}

	/// <summary>
	/// A buff is cleared only when both its ad and iap deadlines have passed. While both stay
	/// expired, every t4 poll sets it to 0 again and calls on_buff_check again.
	/// </summary>
	public void calc_buff()
	{
		// <--!! def !!-->
		System.TimeSpan timeDifference_ad_def = buff_ad_def_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		System.TimeSpan timeDifference_iap_def = buff_iap_def_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		if(timeDifference_ad_def.TotalSeconds <= 0 && timeDifference_iap_def.TotalSeconds <= 0)
		{
			G_CLIENT_DATA.instance.getset_buff_def = 0;
			on_buff_check();
		}

		// <--!! speed !!-->
		System.TimeSpan timeDifference_ad_speed = buff_ad_speed_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		System.TimeSpan timeDifference_iap_speed = buff_iap_speed_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		if(timeDifference_ad_speed.TotalSeconds <= 0 && timeDifference_iap_speed.TotalSeconds <= 0)
		{
			G_CLIENT_DATA.instance.getset_buff_speed = 0;
			on_buff_check();
		}

		// <--!! attack !!-->
		System.TimeSpan timeDifference_ad_attack = buff_ad_attack_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		System.TimeSpan timeDifference_iap_attack = buff_iap_attack_TimerEndTimestamp - UnbiasedTime.Instance.Now();
		if(timeDifference_ad_attack.TotalSeconds <= 0 && timeDifference_iap_attack.TotalSeconds <= 0)
		{
			G_CLIENT_DATA.instance.getset_buff_attack = 0;
			on_buff_check();
		}
	}

	/// <summary>
	/// Cases 3 to 5 use the same handlers as 0 to 2; any other value does nothing.
	/// </summary>
	public void on_buff(int a_case)
	{
		if(a_case == 0) // def
		{
			on_buff_def();
		}
		else if(a_case == 1) // speed
		{
			on_buff_speed();
		}
		else if(a_case == 2) // attack
		{
			on_buff_attack();
		}
		else if(a_case == 3) // def iap
		{
			on_buff_def();
		}
		else if(a_case == 4) // speed iap
		{
			on_buff_speed();
		}
		else if(a_case == 5) // attack iap
		{
			on_buff_attack();
		}
	}

	/// <summary>
	/// Restarts the deadline from now and refreshes visuals. It does not change getset_buff_def, so
	/// if that is 0, on_buff_check still treats the buff as off.
	/// </summary>
	public void reset_ad_buff_def()
	{
		buff_ad_def_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_ad_Def);
		on_buff_check();
	}

	public void reset_ad_buff_speed()
	{
		buff_ad_speed_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_ad_Speed);
		on_buff_check();
	}

	public void reset_ad_buff_attack()
	{
		buff_ad_attack_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_ad_Attack);
		on_buff_check();
	}

	public void reset_iap_buff_def()
	{
		buff_iap_def_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_iap_Def);
		on_buff_check();
	}
	
	public void reset_iap_buff_speed()
	{
		buff_iap_speed_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_iap_Speed);
		on_buff_check();
	}
	
	public void reset_iap_buff_attack()
	{
		buff_iap_attack_TimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(m_iap_Attack);
		on_buff_check();
	}

	/// <summary>
	/// If the buff is owned, plays a click and flips the toggle along with both icons; the
	/// multipliers are applied through on_buff_check only in a game. If it is not owned, requests a
	/// rewarded ad with index 0.
	/// </summary>
	public void on_buff_def()
	{
		if (G_CLIENT_DATA.instance.getset_buff_def == 1)
		{
			G_SOUND.instance.play_click_sound(0);

			if(!m_b_buff_def)
			{
				m_obj_defBuff_rotate2.SetActive(true);
				m_obj_defBuff_rotate.SetActive(true);
				m_b_buff_def = true;
				
				if(inGame)
				{
					on_buff_check();
				}
			}
			else
			{
				m_obj_defBuff_rotate2.SetActive(false);
				m_obj_defBuff_rotate.SetActive(false);
				m_b_buff_def = false;
				
				if(inGame)
				{
					on_buff_check();
				}
			}
		}
		else
		{
			Plugin_UnityAD.instance.ShowRewardedAd(0);
		}
	}

	/// <summary>
	/// Same flow as on_buff_def, but with no click sound and ad index 1.
	/// </summary>
	public void on_buff_speed()
	{
		if (G_CLIENT_DATA.instance.getset_buff_speed == 1)
		{
			if(!m_b_buff_speed)
			{
				m_obj_speedBuff_rotate2.SetActive(true);
				m_obj_speedBuff_rotate.SetActive(true);
				m_b_buff_speed = true;
				
				if(inGame)
				{
				   on_buff_check();
				}

			}
			else
			{
				m_obj_speedBuff_rotate2.SetActive(false);
				m_obj_speedBuff_rotate.SetActive(false);
				m_b_buff_speed = false;
				
				if(inGame)
				{
					on_buff_check();
				}
			}
		}
		else
		{
			Plugin_UnityAD.instance.ShowRewardedAd(1);
		}
	}

	/// <summary>
	/// Same flow as on_buff_def, with ad index 2.
	/// </summary>
	public void on_buff_attack()
	{
		if (G_CLIENT_DATA.instance.getset_buff_attack == 1)
		{
			G_SOUND.instance.play_click_sound(0);

			if(!m_b_buff_attack)
			{
				
				m_obj_attackBuff_rotate.SetActive(true);
				m_obj_attackBuff_rotate2.SetActive(true);
				m_b_buff_attack = true;
				
				if(inGame)
				{
					on_buff_check();

				}
			}
			else
			{
				m_obj_attackBuff_rotate.SetActive(false);
				m_obj_attackBuff_rotate2.SetActive(false);
				m_b_buff_attack = false;
				
				if(inGame)
				{
					on_buff_check();
				}
			}
		}
		else
		{
			Plugin_UnityAD.instance.ShowRewardedAd(2);
		}
	}

	/// <summary>
	/// For each buff there are three outcomes. Owned and on: icons shown and multiplier raised.
	/// Owned and off: icons hidden and multiplier 1. Not owned: the toggle is also cleared.
	/// </summary>
	public void on_buff_check()
	{
		if (G_CLIENT_DATA.instance.getset_buff_def == 1)
		{
			if(!m_b_buff_def)
			{
				m_obj_defBuff_rotate.SetActive(false);
				m_obj_defBuff_rotate2.SetActive(false);
				
				if(inGame)
				{
					// Walks every entry of V_GAME.m_obj_chars and sets each M_CHARACTER component
					// directly.
					for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
					{
						V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_defBuff = 1;
					}
				}
			}
			else
			{
				m_obj_defBuff_rotate.SetActive(true);
				m_obj_defBuff_rotate2.SetActive(true);
				
				if(inGame)
				{
					for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
					{
						V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_defBuff = 1.5f;
					}
				}
			}
		}
		else
		{
			m_b_buff_def = false;
			m_obj_defBuff_rotate.SetActive(false);
			m_obj_defBuff_rotate2.SetActive(false);
			
			if(inGame)
			{
				for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
				{
					V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_defBuff = 1;
				}
			}
		}
		
		if (G_CLIENT_DATA.instance.getset_buff_speed == 1)
		{
			if(!m_b_buff_speed)
			{
				m_obj_speedBuff_rotate.SetActive(false);
				m_obj_speedBuff_rotate2.SetActive(false);

				// timeScale is set even outside a game. At 2, scaled Time.deltaTime doubles, so
				// the t3 and t4 polls fire twice as often. The deadlines use UnbiasedTime, so buff
				// lengths are unchanged.
				Time.timeScale = 1;
			}
			else
			{
				m_obj_speedBuff_rotate.SetActive(true);
				m_obj_speedBuff_rotate2.SetActive(true);

				Time.timeScale = 2;
			}
		}
		else
		{
			m_b_buff_speed = false;
			m_obj_speedBuff_rotate.SetActive(false);
			m_obj_speedBuff_rotate2.SetActive(false);

			Time.timeScale = 1;
		}
		
		if (G_CLIENT_DATA.instance.getset_buff_attack == 1)
		{
			if(!m_b_buff_attack)
			{
				
				m_obj_attackBuff_rotate.SetActive(false);
				m_obj_attackBuff_rotate2.SetActive(false);
				
				if(inGame)
				{
					for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
					{
						V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_powerBuff = 1.0f;
					}
				}
			}
			else
			{
				m_obj_attackBuff_rotate.SetActive(true);
				m_obj_attackBuff_rotate2.SetActive(true);
				
				if(inGame)
				{
					for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
					{
						V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_powerBuff = 1.2f;
					}
				}
			}
		}
		else
		{
			m_b_buff_attack = false;
			m_obj_attackBuff_rotate.SetActive(false);
			m_obj_attackBuff_rotate2.SetActive(false);
			
			if(inGame)
			{
				for (int i = 0; i < V_GAME.instance.m_obj_chars.Length; i++)
				{
					V_GAME.instance.m_obj_chars[i].transform.GetComponent<M_CHARACTER>().m_f_powerBuff = 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// Timestamps are stored as strings of DateTime.ToBinary. A missing key reads as "0" and
	/// returns defaultValue.
	/// </summary>
	private System.DateTime ReadTimestamp(string key, System.DateTime defaultValue)
	{
		var serialized = System.Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		
		if (serialized == 0)
		{
			return defaultValue;
		}
		return System.DateTime.FromBinary(serialized);
	}
	
	/// <summary>
	/// ToBinary keeps the DateTime Kind, so FromBinary in ReadTimestamp restores the same instant.
	/// </summary>
	private void WriteTimestamp(string key, System.DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}


}
