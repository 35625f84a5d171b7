/*
 * Reuses one strike object per enemy. on_fire sets the power and direction, places the object at
 * the shooter and tweens it along x for 0.2 s. When the tween ends, or the strike touches a living
 * character, init_fire puts it back at m_pos_firstPos and deactivates it. Kind 0 hides the sprite,
 * so the strike acts as an invisible hit box; other kinds show the sprite.
 */
using UnityEngine;

public class M_ENEMY_FIRE : MonoBehaviour
{
	private Vector3 m_pos_firstPos;
	public bool b_fire;
	public int m_i_power;
	private float m_f_fire_startXpos;
	private float m_f_fire_xAxis = 0.15f;
	private bool m_b_crash;
	public float m_f_fireDistance;
	private float m_f_fire_xPos = 10f;
	private float m_f_fire_yPos = 50f;
	public int m_i_attack_kind;

	/// <summary>
	/// Also the tween's finish callback; it resets the attack kind to 1.
	/// </summary>
	private void init_fire()
	{
		transform.localPosition = this.m_pos_firstPos;
		this.b_fire = false;
		this.m_b_crash = false;
		transform.GetComponent<UISprite>().enabled = true;
		gameObject.SetActive(false);
		this.m_i_attack_kind = 1;
	}

	/// <summary>
	/// The final travel distance is a_f_fireDistance times 30 for kind 0 and times 50 otherwise.
	/// With the 5f that M_ENEMY passes, that is 150 or 250 local units. A shooter rotation y of 0
	/// sends the strike toward +x; anything else sends it toward -x and flips the sprite.
	/// </summary>
	public void on_fire(Transform a_pos, int a_power, float a_f_fireDistance, int a_enemy_num, int a_fire_kind)
	{
		this.m_i_power = a_power;
		if (a_fire_kind == 0)
		{
			this.m_f_fireDistance = a_f_fireDistance * 0.03f;
			this.m_f_fire_xPos = 1f;
			transform.GetComponent<UISprite>().enabled = false;
		}
		else
		{
			this.m_f_fireDistance = a_f_fireDistance * 0.03f;
			this.m_f_fire_xPos = 1f;
			transform.GetComponent<UISprite>().enabled = true;
		}
		this.m_i_attack_kind = a_fire_kind;
		this.m_f_fireDistance = 0f;
		this.m_f_fire_yPos = 0.2f;
		// Enemy numbers 15, 26 and 50 spawn the strike higher.
		switch (a_enemy_num)
		{
			case 15:
			case 26:
			case 50:
				this.m_f_fire_yPos = 0.3f;
				break;
			default:
				this.m_f_fire_yPos = 0.2f;
				break;
		}
		if (a_fire_kind == 0)
		{
			if (a_pos.transform.rotation.y == 0f)
			{
				this.m_f_fire_xAxis = 1f;
				this.m_f_fireDistance = a_f_fireDistance * 30f;
				transform.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.m_f_fire_startXpos = 0.1f;
			}
			else
			{
				this.m_f_fire_xAxis = -1f;
				this.m_f_fireDistance = a_f_fireDistance * 30f;
				transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				this.m_f_fire_startXpos = -0.1f;
			}
			transform.GetComponent<UISprite>().enabled = false;
			transform.GetComponent<UISprite>().spriteName = "char_02_attack";
		}
		else
		{
			if (a_pos.transform.rotation.y == 0f)
			{
				this.m_f_fire_xAxis = 1f;
				this.m_f_fireDistance = a_f_fireDistance * 50f;
				transform.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.m_f_fire_startXpos = 0.1f;
			}
			else
			{
				this.m_f_fire_xAxis = -1f;
				this.m_f_fireDistance = a_f_fireDistance * 50f;
				transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				this.m_f_fire_startXpos = -0.1f;
			}
			transform.GetComponent<UISprite>().enabled = true;
		}
		gameObject.SetActive(true);
		// Height is fixed at 90 and width follows the current sprite.
		transform.GetComponent<BoxCollider>().size = new Vector3(transform.GetComponent<UISprite>().width, 90f, 0f);
		transform.position = new Vector3(a_pos.transform.position.x + this.m_f_fire_startXpos, a_pos.transform.position.y + this.m_f_fire_yPos, a_pos.transform.position.z);
		// The tween runs in local space from start+startX to start+startX+axis*distance. For
		// example, facing right with kind 1 it moves from x+0.1 to x+250.1 in 0.2 s.
		TweenPosition twp = TweenPosition.Begin(gameObject, 0.2f, new Vector3(transform.localPosition.x, transform.localPosition.y + this.m_f_fire_yPos, transform.localPosition.z));
		twp.from = new Vector3(transform.localPosition.x + this.m_f_fire_startXpos, transform.localPosition.y + this.m_f_fire_yPos, transform.localPosition.z);
		twp.to = new Vector3(transform.localPosition.x + this.m_f_fire_startXpos + this.m_f_fire_xAxis * this.m_f_fireDistance, transform.localPosition.y + this.m_f_fire_yPos, transform.localPosition.z);
		twp.eventReceiver = gameObject;
		twp.callWhenFinished = "init_fire";
	}

	private void OnTriggerEnter(Collider other)
	{
		// The strike is used up on the first living character it touches; the damage itself is
		// handled elsewhere.
		if (other.tag == "CHARACTER" && other.transform.GetComponent<M_CHARACTER>().e_state != M_CHARACTER.E_CHARSTATE.DEATH)
		{
			G_SOUND.instance.play_character_sound(3);
			this.b_fire = false;
			this.init_fire();
		}
	}
}
