/*
 * Runs one enemy sprite as a small state machine. In READY, FixedUpdate measures the distance to
 * the player character, then either chases and attacks it or drifts toward a random wander point.
 * While READY it also re-sorts its draw depth about once a second. Hits from the character's fire
 * come in through OnTriggerEnter and go to on_enemy_suffer, which lowers HP and schedules
 * draw_enemy_suffer_release to return to READY or play the death. Attacks run through timed Invoke
 * calls into the M_ENEMY_FIRE object. init_enemy must run first, because nearly every method
 * parses m_enemy_name with Convert.ToInt32.
 */
using System;
using UnityEngine;

public class M_ENEMY : MonoBehaviour
{
	public Transform charPos;
	public Vector3 first_pos;
	public Vector3 m_rand_pos;
	private string[] m_enemy_name_arr;
	public UISlider m_slider_hp;
	public int m_i_enemy_level;
	public int m_i_enemy_power;
	public int m_i_enemy_def;
	public int m_i_enemy_hp_first;
	public float m_f_enemy_hp;
	public int m_i_enemy_speed;
	public int m_i_enemy_attack_kind;
	public GameObject m_obj_effect;
	public GameObject m_obj_score;
	public UILabel m_label_score;
	private bool m_b_posX_change;
	private string m_enemy_name;
	public M_ENEMY_FIRE m_obj_fire;
	private bool b_spcial_suffer;
	private GameObject m_label_obj;
	private bool b_attack;
	private bool m_b_fire_attack;
	/// <summary>
	/// Only READY does work in FixedUpdate; the other states wait until an Invoke callback sets
	/// READY again.
	/// </summary>
	public E_ENEMYSTATE e_state;
	private float t2_1;
	/// <summary>
	/// Interval in seconds between depth re-sorts.
	/// </summary>
	private float t2_2 = 1f;
	private float t3_1;
	/// <summary>
	/// Wander interval; after the first 3 s it is re-rolled to a whole number from 2 to 7.
	/// </summary>
	private float t3_2 = 3f;
	public bool m_b_first_attack;
	/// <summary>
	/// Refreshed only while READY, so on_suffer_backMove reads the value from the last READY tick.
	/// </summary>
	private float m_fDistance;
	public bool m_b_collider;
	/// <summary>
	/// Tracks the facing so the flip and the hp bar's rotateY run only when the side changes.
	/// </summary>
	private bool m_b_rotation_y;

	public enum E_ENEMYSTATE
	{
		READY,
		ATTACK,
		SUFFER,
		DEATH
	}

	private void Start()
	{
		this.charPos = V_GAME.instance.m_obj_character.transform;
		this.e_state = E_ENEMYSTATE.READY;
	}

	private void FixedUpdate()
	{
		switch (this.e_state)
		{
			case E_ENEMYSTATE.READY:
				this.m_fDistance = Vector3.Distance(gameObject.transform.position, this.charPos.position);
				this.play_enemy_move();
				this.t2_1 += Time.deltaTime;
				this.t3_1 += Time.deltaTime;
				if (this.t2_1 > this.t2_2)
				{
					this.draw_char_enemy_depth();
					this.t2_1 = 0f;
				}
				if (this.t3_1 > this.t3_2)
				{
					// The int overload of Random.Range excludes its upper bound, so the next
					// interval is 2 to 7 seconds.
					this.t3_2 = UnityEngine.Random.Range(2, 8);
					// A new wander point is skipped while an attack is pending.
					if (!this.b_attack)
					{
						this.draw_enemy_rand_pos();
					}
					this.t3_1 = 0f;
				}
				break;
			case E_ENEMYSTATE.ATTACK:
				break;
			case E_ENEMYSTATE.SUFFER:
				break;
			case E_ENEMYSTATE.DEATH:
				break;
		}
	}

	/// <summary>
	/// Picks a point up to 100 units from the current local position, clamped to y in [-250, 0] and
	/// x in [0, 1150]. For example, y = -200 with an offset of -80 gives -280, which clamps to
	/// -250. The point is only stored; play_enemy_move drifts toward it while the character is 0.9
	/// or more away.
	/// </summary>
	public void draw_enemy_rand_pos()
	{
		float x_offset = UnityEngine.Random.Range(-100f, 100f);
		float y_offset = UnityEngine.Random.Range(-100f, 100f);
		float x = 0f;
		float y = 0f;
		if (y_offset + transform.localPosition.y < 0f && y_offset + transform.localPosition.y > -250f)
		{
			y = y_offset + transform.localPosition.y;
		}
		else if (0f <= y_offset + transform.localPosition.y)
		{
			y = 0f;
		}
		else if (y_offset + transform.localPosition.y <= -250f)
		{
			y = -250f;
		}
		if (x_offset + transform.localPosition.x < 1150f && x_offset + transform.localPosition.x > 0f)
		{
			x = x_offset + transform.localPosition.x;
		}
		else if (1150f <= x_offset + transform.localPosition.x)
		{
			x = 1150f;
		}
		else if (x_offset + transform.localPosition.x <= 0f)
		{
			x = 0f;
		}
		this.m_rand_pos = new Vector3(x, y, transform.localPosition.z);
	}

	public void init_enemy(int a_level, int a_power, int a_def, int a_hp, int a_speed, int a_attack_kind)
	{
		this.m_b_first_attack = false;
		this.b_attack = false;
		// The animation prefix is split on '_' and the second piece is the enemy number. For
		// "enemy_07_run" that is "07", and Convert.ToInt32 turns it into 7. play_enemy_ani always
		// rebuilds the prefix in this form, so calling this again keeps working.
		this.m_enemy_name_arr = transform.GetComponent<UISpriteAnimation>().namePrefix.Split(new char[]
		{
			'_'
		});
		this.m_enemy_name = this.m_enemy_name_arr[1];
		this.first_pos = transform.position;
		this.m_i_enemy_level = a_level;
		this.m_i_enemy_power = a_power;
		this.m_i_enemy_def = a_def;
		this.m_i_enemy_hp_first = a_hp;
		this.m_f_enemy_hp = a_hp;
		this.m_i_enemy_speed = a_speed;
		this.m_i_enemy_attack_kind = a_attack_kind;
		this.draw_enemy_slider_init();
		this.e_state = E_ENEMYSTATE.READY;
		this.play_enemy_ani();
		this.draw_score_reset();
		this.init_fire_spr_case();
		// Starts the wander target at the current spot so the enemy holds still until the first
		// re-roll.
		this.m_rand_pos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		transform.Find("shadow").gameObject.SetActive(true);
		transform.GetComponent<TweenColor>().ResetToBeginning();
		// Sizes the hit box to the sprite's pixel size.
		transform.GetComponent<BoxCollider>().size = new Vector3(transform.GetComponent<UISprite>().width, transform.GetComponent<UISprite>().height, 0f);
	}

	/// <summary>
	/// Applies a hit from the character. In manual mode it always switches to SUFFER; in auto mode
	/// it does so only with zero buff speed and the special-suffer flag set. It schedules
	/// draw_enemy_suffer_release after 0.4 s in manual mode or 0.1 s in auto mode. That callback
	/// plays the death if HP has reached zero, or returns the enemy to READY.
	/// </summary>
	public void on_enemy_suffer(int a_power, int a_attack_case)
	{
		this.m_b_first_attack = true;
		G_SOUND.instance.play_character_sound(6);
		int random = UnityEngine.Random.Range(0, 5);
		this.m_obj_effect.SetActive(true);
		if (!G_CLIENT_DATA.instance.g_b_auto)
		{
			this.e_state = E_ENEMYSTATE.SUFFER;
			this.play_enemy_ani();
		}
		else if (G_CLIENT_DATA.instance.getset_buff_speed == 0 && this.b_spcial_suffer)
		{
			this.e_state = E_ENEMYSTATE.SUFFER;
			this.play_enemy_ani();
		}
		// The subtraction is integer before it is scaled. With power 50 and defence 20, damage is
		// 5 + 24 = 29. With power 10 and defence 30, it is 1 - 16 = -15, which is clamped to 0.
		float damage = 0.1f * a_power + 0.8f * (a_power - this.m_i_enemy_def);
		if (damage <= 0f)
		{
			damage = 0f;
		}
		this.m_f_enemy_hp -= damage;
		this.draw_score_label(Mathf.RoundToInt(damage), a_attack_case);
		if (this.m_f_enemy_hp <= 0f)
		{
			// Clears every pending Invoke, including attack callbacks, before the release below is
			// scheduled, so the death path still runs.
			CancelInvoke();
			this.e_state = E_ENEMYSTATE.DEATH;
		}
		if (!G_CLIENT_DATA.instance.g_b_auto)
		{
			Invoke("draw_enemy_suffer_release", 0.4f);
		}
		else
		{
			Invoke("draw_enemy_suffer_release", 0.1f);
		}
		// HP as a fraction of the starting HP, as a float because m_f_enemy_hp is a float.
		this.m_slider_hp.sliderValue = this.m_f_enemy_hp / this.m_i_enemy_hp_first;
	}

	private System.Collections.IEnumerator on_suffer_check(float a_power, float a_def)
	{
		yield return new WaitForSecondsRealtime(0.01f);
	}

	/// <summary>
	/// Performs the same steps and numbers as on_enemy_suffer.
	/// </summary>
	public void on_enemy_suffer_from_friend(int a_power, int a_attack_case, GameObject a_friend)
	{
		this.m_b_first_attack = true;
		G_SOUND.instance.play_character_sound(6);
		int random = UnityEngine.Random.Range(0, 5);
		this.m_obj_effect.SetActive(true);
		if (!G_CLIENT_DATA.instance.g_b_auto)
		{
			this.e_state = E_ENEMYSTATE.SUFFER;
			this.play_enemy_ani();
		}
		else if (G_CLIENT_DATA.instance.getset_buff_speed == 0 && this.b_spcial_suffer)
		{
			this.e_state = E_ENEMYSTATE.SUFFER;
			this.play_enemy_ani();
		}
		float damage = 0.1f * a_power + 0.8f * (a_power - this.m_i_enemy_def);
		if (damage <= 0f)
		{
			damage = 0f;
		}
		this.m_f_enemy_hp -= damage;
		this.draw_score_label(Mathf.RoundToInt(damage), a_attack_case);
		if (this.m_f_enemy_hp <= 0f)
		{
			CancelInvoke();
			this.e_state = E_ENEMYSTATE.DEATH;
		}
		if (!G_CLIENT_DATA.instance.g_b_auto)
		{
			Invoke("draw_enemy_suffer_release", 0.4f);
		}
		else
		{
			Invoke("draw_enemy_suffer_release", 0.1f);
		}
		this.m_slider_hp.sliderValue = this.m_f_enemy_hp / this.m_i_enemy_hp_first;
	}

	private void draw_enemy_suffer_release()
	{
		// Each hit schedules its own release, so the first one to fire cancels the rest.
		CancelInvoke("draw_enemy_suffer_release");
		if (this.e_state != E_ENEMYSTATE.DEATH)
		{
			this.e_state = E_ENEMYSTATE.READY;
			this.play_enemy_ani();
		}
		else
		{
			this.draw_enemy_death();
		}
	}

	private void draw_enemy_slider_init()
	{
		this.m_slider_hp.sliderValue = 1f;
	}

	/// <summary>
	/// Both branches give -(int)y. Lower sprites get a higher depth and draw in front: y = -120
	/// gives depth 120, and y = 30 gives -30.
	/// </summary>
	public void draw_char_enemy_depth()
	{
		if (transform.localPosition.y > 0f)
		{
			transform.GetComponent<UISprite>().depth = -(int)transform.localPosition.y;
		}
		else
		{
			transform.GetComponent<UISprite>().depth = Mathf.Abs((int)transform.localPosition.y);
		}
	}

	/// <summary>
	/// b_attack blocks repeat attacks until play_enemy_attack_release clears it 1.2 s later.
	/// Callers set ATTACK first, so the attack animation is the one that plays.
	/// </summary>
	public void on_punch()
	{
		if (!this.b_attack)
		{
			this.play_enemy_ani();
			this.b_attack = true;
			this.on_fire();
		}
	}

	/// <summary>
	/// Attack kind 0 fires via on_fire_enemy1 and any other kind via on_fire_enemy2. The listed
	/// enemy numbers wait 0.5 s before firing and all others wait 0.2 s.
	/// </summary>
	public void on_fire()
	{
		if (this.m_i_enemy_attack_kind == 0)
		{
			if (Convert.ToInt32(this.m_enemy_name) == 5 || Convert.ToInt32(this.m_enemy_name) == 16 || Convert.ToInt32(this.m_enemy_name) == 34 || Convert.ToInt32(this.m_enemy_name) == 40)
			{
				Invoke("on_fire_enemy1", 0.5f);
			}
			else
			{
				Invoke("on_fire_enemy1", 0.2f);
			}
		}
		else if (Convert.ToInt32(this.m_enemy_name) == 11 || Convert.ToInt32(this.m_enemy_name) == 15 || Convert.ToInt32(this.m_enemy_name) == 20 || Convert.ToInt32(this.m_enemy_name) == 26 || Convert.ToInt32(this.m_enemy_name) == 31 || Convert.ToInt32(this.m_enemy_name) == 14 || Convert.ToInt32(this.m_enemy_name) == 19 || Convert.ToInt32(this.m_enemy_name) == 42)
		{
			Invoke("on_fire_enemy2", 0.5f);
		}
		else
		{
			Invoke("on_fire_enemy2", 0.2f);
		}
		Invoke("play_enemy_attack_release", 1.2f);
	}

	public void on_fire_enemy1()
	{
		// The last argument is the fire kind: 0 here, 1 in on_fire_enemy2. The 5f is the distance
		// factor that M_ENEMY_FIRE scales.
		this.m_obj_fire.on_fire(gameObject.transform, this.m_i_enemy_power, 5f, Convert.ToInt32(this.m_enemy_name), 0);
	}

	public void on_fire_enemy2()
	{
		this.m_obj_fire.on_fire(gameObject.transform, this.m_i_enemy_power, 5f, Convert.ToInt32(this.m_enemy_name), 1);
	}

	private void play_enemy_attack_release()
	{
		this.b_attack = false;
		this.e_state = E_ENEMYSTATE.READY;
		this.play_enemy_ani();
	}

	/// <summary>
	/// Called every READY tick. It engages when the character is within 0.9 or once the enemy has
	/// been hit. Past 0.9 it drifts toward m_rand_pos. After a first hit at range, both the chase
	/// and the drift run in the same tick.
	/// </summary>
	public void play_enemy_move()
	{
		if (this.charPos.position.x < transform.position.x)
		{
			if (!this.m_b_rotation_y)
			{
				transform.rotation = Quaternion.Euler(transform.rotation.x, 180f, 0f);
				transform.Find("hp").transform.GetComponent<M_ROTATIONY>().rotateY();
				this.m_b_rotation_y = true;
			}
		}
		else if (this.m_b_rotation_y)
		{
			transform.rotation = Quaternion.Euler(transform.rotation.x, 0f, 0f);
			transform.Find("hp").transform.GetComponent<M_ROTATIONY>().rotateY();
			this.m_b_rotation_y = false;
		}
		if (0.9f > this.m_fDistance || this.m_b_first_attack)
		{
			if (this.m_i_enemy_attack_kind == 0)
			{
				// Far to the right (local x over 1400), the enemy lerps quickly to just left of
				// the character instead of walking.
				if (transform.localPosition.x > 1400f)
				{
					transform.position = Vector3.Lerp(transform.position, new Vector3(this.charPos.position.x - 0.3f, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 15f);
					return;
				}
				// Melee kinds walk at 0.9 units/s toward a spot beside the character on the
				// enemy's side, 0.46 out or 0.6 for the listed numbers. Vertical alignment within
				// 0.001, or a distance between 0.2 and 0.25, falls through to the attack.
				if (Mathf.Abs(this.charPos.position.y - transform.position.y) > 0.001f && 0.25f < this.m_fDistance)
				{
					float x_offset = 0f;
					if (this.charPos.position.x < transform.position.x)
					{
						if (Convert.ToInt32(this.m_enemy_name) == 21 || Convert.ToInt32(this.m_enemy_name) == 24 || Convert.ToInt32(this.m_enemy_name) == 27 || Convert.ToInt32(this.m_enemy_name) == 28 || Convert.ToInt32(this.m_enemy_name) == 40)
						{
							x_offset = 0.6f;
						}
						else
						{
							x_offset = 0.46f;
						}
					}
					else if (Convert.ToInt32(this.m_enemy_name) == 21 || Convert.ToInt32(this.m_enemy_name) == 24 || Convert.ToInt32(this.m_enemy_name) == 27 || Convert.ToInt32(this.m_enemy_name) == 28 || Convert.ToInt32(this.m_enemy_name) == 40)
					{
						x_offset = -0.6f;
					}
					else
					{
						x_offset = -0.46f;
					}
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(this.charPos.position.x + x_offset, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 0.9f);
				}
				else if (Mathf.Abs(this.charPos.position.y - transform.position.y) > 0.001f && 0.2f > this.m_fDistance)
				{
					float x_offset = 0f;
					if (this.charPos.position.x < transform.position.x)
					{
						if (Convert.ToInt32(this.m_enemy_name) == 21 || Convert.ToInt32(this.m_enemy_name) == 24 || Convert.ToInt32(this.m_enemy_name) == 27 || Convert.ToInt32(this.m_enemy_name) == 28 || Convert.ToInt32(this.m_enemy_name) == 40)
						{
							x_offset = 0.7f;
						}
						else
						{
							x_offset = 0.46f;
						}
					}
					else if (Convert.ToInt32(this.m_enemy_name) == 21 || Convert.ToInt32(this.m_enemy_name) == 24 || Convert.ToInt32(this.m_enemy_name) == 27 || Convert.ToInt32(this.m_enemy_name) == 28 || Convert.ToInt32(this.m_enemy_name) == 40)
					{
						x_offset = -0.7f;
					}
					else
					{
						x_offset = -0.46f;
					}
					transform.position = Vector3.MoveTowards(transform.position, new Vector3(this.charPos.position.x + x_offset, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 1.5f);
				}
				else
				{
					// Setting ATTACK stops FixedUpdate from calling this method until the attack
					// release sets READY.
					this.e_state = E_ENEMYSTATE.ATTACK;
					this.on_punch();
				}
			}
			else
			{
				if (transform.localPosition.x > 1400f)
				{
					transform.position = Vector3.Lerp(transform.position, new Vector3(this.charPos.position.x - 0.6f, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 15f);
					return;
				}
				// Ranged kinds close in until they are within 0.05 vertically and 0.8 in distance.
				// m_b_fire_attack then latches, so they keep firing without re-approaching until
				// the distance reaches 0.9 again.
				if ((Mathf.Abs(this.charPos.position.y - transform.position.y) > 0.05f || 0.8f < this.m_fDistance) && !this.m_b_fire_attack)
				{
					float x_offset = 0.79f;
					if (this.charPos.position.x < transform.position.x)
					{
						x_offset = 0.79f;
					}
					else if (this.charPos.position.x >= transform.position.x)
					{
						x_offset = -0.79f;
					}
					// Beyond these bounds the target is always the left side of the character.
					if (this.charPos.position.x > 530f || transform.localPosition.x > 1300f)
					{
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(this.charPos.position.x - 0.79f, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 0.8f);
					}
					else
					{
						transform.position = Vector3.MoveTowards(transform.position, new Vector3(this.charPos.position.x + x_offset, this.charPos.position.y, this.charPos.position.z), Time.deltaTime * 0.8f);
					}
				}
				else
				{
					this.m_b_fire_attack = true;
					this.e_state = E_ENEMYSTATE.ATTACK;
					this.on_punch();
				}
			}
		}
		if (0.9f <= this.m_fDistance)
		{
			if (this.m_b_fire_attack)
			{
				this.m_b_fire_attack = false;
			}
			transform.localPosition = Vector3.Lerp(transform.localPosition, this.m_rand_pos, Time.deltaTime * 1f);
		}
	}

	/// <summary>
	/// Sends the body behind other sprites, hides its shadow and hp bar, and asks the game view to
	/// check whether every enemy is dead.
	/// </summary>
	public void draw_enemy_death()
	{
		transform.GetComponent<UISprite>().depth = -200;
		transform.GetComponent<TweenColor>().ResetToBeginning();
		transform.Find("shadow").gameObject.SetActive(false);
		G_SOUND.instance.play_character_sound(7);
		V_GAME.instance.check_enemy_all_death();
		transform.Find("hp").gameObject.SetActive(false);
		this.play_enemy_ani();
	}

	/// <summary>
	/// Rebuilds the prefix as "enemy_" plus the two-digit number plus a suffix; number 7 in READY
	/// gives "enemy_07_run". SUFFER leaves the hit effect on and plays the score popup tweens.
	/// Every other state hides the effect.
	/// </summary>
	public void play_enemy_ani()
	{
		switch (this.e_state)
		{
			case E_ENEMYSTATE.READY:
				transform.GetComponent<UISpriteAnimation>().loop = true;
				transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_" + string.Format("{0:00}", Convert.ToInt32(this.m_enemy_name)) + "_run";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				this.m_obj_effect.SetActive(false);
				break;
			case E_ENEMYSTATE.ATTACK:
				transform.GetComponent<UISpriteAnimation>().frameIndex = 0;
				transform.GetComponent<UISpriteAnimation>().loop = false;
				transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_" + string.Format("{0:00}", Convert.ToInt32(this.m_enemy_name)) + "_attack_";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				this.m_obj_effect.SetActive(false);
				break;
			case E_ENEMYSTATE.SUFFER:
				transform.GetComponent<UISpriteAnimation>().loop = true;
				transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_" + string.Format("{0:00}", Convert.ToInt32(this.m_enemy_name)) + "_damage_";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				this.m_obj_score.SetActive(true);
				this.m_obj_score.transform.GetComponent<TweenAlpha>().Play();
				this.m_obj_score.transform.GetComponent<TweenScale>().Play();
				this.m_obj_score.transform.GetComponent<TweenPosition>().Play();
				break;
			case E_ENEMYSTATE.DEATH:
				transform.GetComponent<UISpriteAnimation>().loop = false;
				transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_" + string.Format("{0:00}", Convert.ToInt32(this.m_enemy_name)) + "_death";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				this.m_obj_effect.SetActive(false);
				break;
		}
	}

	public void draw_score_reset()
	{
		this.m_label_score.text = string.Empty;
	}

	public void draw_score_label(int a_score, int a_attack_case)
	{
		// Adds a fresh SCORE prefab instance under the enemy for each hit.
		this.m_label_obj = NGUITools.AddChild(gameObject, Resources.Load("SCORE") as GameObject);
		this.m_label_obj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		this.m_label_obj.transform.GetComponent<UILabel>().text = a_score.ToString();
		// Attack case 3, which OnTriggerEnter passes for critical hits, tints the label, plays the
		// enemy's colour tween and resets that tween after 0.8 s.
		if (a_attack_case == 3)
		{
			this.m_label_obj.transform.GetComponent<UILabel>().color = new Color(255f, 0f, 0f, 255f);
			transform.GetComponent<TweenColor>().PlayForward();
			Invoke("resetTweenColor", 0.8f);
		}
		else
		{
			this.m_label_obj.transform.GetComponent<UILabel>().color = new Color(255f, 255f, 255f, 255f);
		}
	}

	/// <summary>
	/// Only the listed enemy numbers swap the fire sprite for their own "enemy_NN_attack" image.
	/// Others keep whatever sprite it already has.
	/// </summary>
	public void init_fire_spr_case()
	{
		int enemy_no = Convert.ToInt32(this.m_enemy_name);
		if (enemy_no == 2 || enemy_no == 6 || enemy_no == 11 || enemy_no == 13 || enemy_no == 14 || enemy_no == 15 || enemy_no == 18 || enemy_no == 19 || enemy_no == 20 || enemy_no == 26 || enemy_no == 31 || enemy_no == 33 || enemy_no == 35 || enemy_no == 42 || enemy_no == 43)
		{
			this.m_obj_fire.transform.GetComponent<UISprite>().spriteName = "enemy_" + string.Format("{0:00}", enemy_no) + "_attack";
			this.m_obj_fire.transform.GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "CHARACTER")
		{
			this.m_b_collider = false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "CHARACTER")
		{
			this.m_b_collider = true;
		}
		// Dead enemies ignore further fire. A critical hit passes case 3 and a 3x knockback; a
		// normal hit passes case 1 and a 1x knockback.
		if (other.tag == "CHAR_FIRE" && this.e_state != E_ENEMYSTATE.DEATH)
		{
			if (other.gameObject.transform.GetComponent<M_CHARACTER_FIRE>().m_b_critical)
			{
				this.on_enemy_suffer(Convert.ToInt32(other.gameObject.transform.GetComponent<M_CHARACTER_FIRE>().m_i_power), 3);
				this.b_spcial_suffer = true;
				StartCoroutine(this.on_suffer_backMove(3));
			}
			else
			{
				this.b_spcial_suffer = false;
				this.on_enemy_suffer(other.gameObject.transform.GetComponent<M_CHARACTER_FIRE>().m_i_power, 1);
				StartCoroutine(this.on_suffer_backMove(1));
			}
		}
	}

	/// <summary>
	/// After 0.1 s of real time, the enemy shifts along x. Inside 0.2 of the character the shift is
	/// 0.08 times a_critical, so 0.24 for a critical and 0.08 otherwise. Farther out it is 0.03.
	/// The sign is negative when the character's rotation y component is 1.
	/// </summary>
	private System.Collections.IEnumerator on_suffer_backMove(int a_critical)
	{
		yield return new WaitForSecondsRealtime(0.1f);
		float backpos = 0f;
		if (this.m_fDistance < 0.2f)
		{
			if (V_GAME.instance.m_obj_character.transform.localRotation.y == 1f)
			{
				backpos = -0.08f * a_critical;
			}
			else
			{
				backpos = 0.08f * a_critical;
			}
		}
		else if (V_GAME.instance.m_obj_character.transform.localRotation.y == 1f)
		{
			backpos = -0.03f;
		}
		else
		{
			backpos = 0.03f;
		}
		transform.position = new Vector3(transform.position.x + backpos, transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Invoked 0.8 s after a critical hit to undo the colour tween.
	/// </summary>
	private void resetTweenColor()
	{
		transform.GetComponent<TweenColor>().ResetToBeginning();
	}
}
