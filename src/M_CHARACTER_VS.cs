/*
 * Runs one battle character, either a player's subordinate or an enemy, from stat setup through
 * movement, attacks, damage and death. init_character builds stats and skill lists from
 * G_CLIENT_DATA. Update then refreshes sprite depth every 0.3 seconds and, until DEATH, walks
 * toward m_obj_enemy and calls on_punch once it is in range. Melee hits call on_char_suffer on the
 * target's own M_CHARACTER_VS, and ranged hits go through m_obj_fire. b_attack locks attacks
 * between on_punch and resetPunch, and e_state picks the animation in play_char_ani.
 */
using UnityEngine;
using System.Collections;

public class M_CHARACTER_VS : MonoBehaviour {

	//캐릭터 스테이트
	public enum E_CHARSTATE
	{
		READY = 0,
		ATTACK = 1,
		SUFFER = 2,
		DEATH = 3,
	}


	/// <summary>
	/// Seconds gathered since the last depth refresh; it is compared with t2_2 and reset to zero
	/// after each refresh.
	/// </summary>
	private float t2_1;
	float t2_2 = 0.3f;	//depth 갱신 속도

	public GameObject[] m_obj_char_effects;		//캐릭터들 이펙트 gameObject
	public GameObject m_obj_char_start_effect;	//캐릭터 시작 이펙트


	public M_CHARACTER_FIRE_VS m_obj_fire;		//캐릭터 스킬공격 발사체 컴포넌트 변수

	public int m_i_char_no;						//캐릭터 번호
	public float m_f_char_speed;				//캐릭터 공격 속도
	public int m_i_char_level;					//캐릭터 레벨
	public int m_i_char_power;					//캐릭터 공격력
	public int m_i_char_def;					//캐릭터 방어력
	public float m_f_char_hp;					//캐릭터 체력
	public float m_f_char_hp_first;				//캐릭터 초기 체력
	public int m_i_char_speed;					
	public int m_i_now_character;				//현재 캐릭터
	/// <summary>
	/// Default range only; init_character always overwrites it from the first skill's distance.
	/// </summary>
	public float m_f_attack_distance = 0.12f;	//공격 인식 거리

	public int m_i_attack_case;					//공격 방식

	/// <summary>
	/// Both lists hold the raw strings parsed from char_skill_distance, kept index-aligned, so
	/// entry n of kinds pairs with entry n of distances and callers convert them with
	/// Convert.ToInt32.
	/// </summary>
	public ArrayList m_arr_skill_kind;			//캐릭터 스킬 종류
	public ArrayList m_arr_skill_distance;  	//캐릭터 스킬 사거리
	public float m_f_fireDistance;  			//캐릭터 스킬 사거리


	public UILabel m_label_score;		//캐릭터 상처 판정 숫자 라벨
	public UISlider m_slider_hp;		//hp 슬라이더
	public UISlider m_slider_top_hp;	//hp 슬라이더 앞 현재 체력 표시
	public GameObject m_obj_effect;		//이펙트
	public GameObject m_obj_score;		//상처 판정

	/// <summary>
	/// Current target; play_char_auto_move reads it every frame, so it must be set before Update
	/// first runs.
	/// </summary>
	public GameObject m_obj_enemy; 		//자신을 공격하는 몬스터

	public int m_i_character_case;		//캐릭터 공격 타겟
	public int m_char_index_num; 		//캐릭터 상태 순번

	public E_CHARSTATE e_state;	 		//캐릭터 스테이트

	/// <summary>
	/// Acts as an attack lock: set by on_punch, cleared by resetPunch or suffer release, and while
	/// true no new punch or approach step happens.
	/// </summary>
	bool b_attack;        				//만약 공격 or 데미지를 입었을 경우 Ani 변경
	bool b_suffer;      				//만약 공격 or 데미지를 입었을 경우 Ani 변경

	public bool b_move_enable = false;	//캐릭터 이동 가능 여부

	string[] s;	//캐릭터 스킬 파싱


	void Update ()
	{
		//캐릭터 depth 갱신
		t2_1 += Time.deltaTime;
		// With t2_2 at 0.3, depth is recomputed about three times a second instead of every frame.
		if(t2_1 > t2_2)
		{
			draw_char_char_depth();
			t2_1 = 0;
		}

		if(e_state != E_CHARSTATE.DEATH)
		{
			play_char_auto_move();	//캐릭터 자동 움직임	
		}		
	}


	//캐릭터 초기화
	public void init_character(int a_char_case)
	{
		// Case 0 builds full stats from owned character, growth and equipment data; any other
		// value keeps the hp already on the component and only parses skills.
		if(a_char_case == 0)	//부하
		{
			for(int j=0; j<G_CLIENT_DATA.instance.g_json_char_get_list.Count; j++)
			{
				// Takes base level, power, def and hp from the owned-character entry whose char_no
				// matches; if several match, the last one wins.
				if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_no").i) == m_i_char_no)
				{
					m_i_char_level = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_level").i);
					m_i_char_power = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_power").i);
					m_i_char_def = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_def").i);
					m_f_char_hp = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_hp").i);
				}
			}
			
			for(int j=0; j<G_CLIENT_DATA.instance.g_json_char_set_list.Count; j++)
			{
				if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[j].GetField("character_no").i) == m_i_char_no)
				{
					// Growth adds level times each per-level increase, e.g. level 3 with
					// character_up_power 5 adds 15 power.
					m_i_char_power += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[j].GetField("character_up_power").i);
					m_i_char_def += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[j].GetField("character_up_def").i);
					m_f_char_hp += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[j].GetField("character_up_hp").i);

					// Entries are split on '&' and each entry on ',' into kind and distance, e.g.
					// "0,15&1,30" gives kinds 0 and 1 with distances 15 and 30; an entry without a
					// comma throws at s2[1].
					string[] s = G_CLIENT_DATA.instance.g_json_char_set_list[j].GetField("char_skill_distance").str.Split(new char[] {'&'});
					m_arr_skill_kind = new ArrayList();
					m_arr_skill_distance = new ArrayList();
					
					for(int i=0; i<s.Length; i++)
					{
						string[] s2 = s[i].Split(new char[] {','});
						m_arr_skill_kind.Add(s2[0]);
						m_arr_skill_distance.Add(s2[1]);
					}
				}
			}

			// Converts the first skill's distance into world units: 15 gives 15 * 0.6 / 15 = 0.6.
			// Movement stops at twice this value.
			m_f_attack_distance = (System.Convert.ToInt32(m_arr_skill_distance[0]) * 0.6f / 15);
			
			//장비
			for(int j=0; j<G_CLIENT_DATA.instance.g_json_equip_get_list.Count; j++)
			{
				for(int i=0; i<G_CLIENT_DATA.instance.g_json_equip_set_list.Count; i++)
				{
					// Counts an owned item only when it belongs to this character, has equip_join
					// 1 and has a matching equip_no in the equipment definitions.
					if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_char_id").i) == m_i_char_no && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_join").i) == 1 && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_no").i) == System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_no").i))
					{
						// Each equipped item adds its base value plus its per-level increase times
						// the item level, e.g. base 10, up 2, level 4 gives 18 power.
						m_i_char_power += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_power").i) + System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_up_power").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_level").i);
						m_i_char_def += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_def").i) + System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_up_def").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_level").i);
						m_f_char_hp += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_hp").i) + System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[i].GetField("equip_up_hp").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[j].GetField("equip_level").i);
					}
				}
			}
			
			// Stored after all bonuses so the hp bars later show hp as a fraction of this full
			// value.
			m_f_char_hp_first = m_f_char_hp;
			m_f_char_speed = 0.5f;
			
			transform.Find("hp").gameObject.SetActive(true);
			
			// m_i_char_no is zero-based while assets are one-based and zero-padded, so character 4
			// loads atlas "char5" and sprites "char_05_run_...".
			transform.GetComponent<UISprite>().atlas = Resources.Load("char" + (m_i_char_no + 1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_";
			// Both bars start full, matching m_f_char_hp_first having just been set to current hp.
			transform.GetComponent<M_CHARACTER_VS>().m_slider_hp.value = 1;
			transform.GetComponent<M_CHARACTER_VS>().m_slider_top_hp.value = 1;
			b_attack = false;
			b_move_enable = true;
		}
		else		//적군
		{
			for(int i=0; i<G_CLIENT_DATA.instance.g_json_char_set_list.Count; i++)
			{
				//캐릭터 선별 후 스킬 파싱
				if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_no").i) == m_i_char_no)
				{
					string[] s = G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("char_skill_distance").str.Split(new char[] {'&'});
					m_arr_skill_kind = new ArrayList();
					m_arr_skill_distance = new ArrayList();
					
					for(int j=0; j<s.Length; j++)
					{
						string[] s2 = s[j].Split(new char[] {','});
						m_arr_skill_kind.Add(s2[0]);
						m_arr_skill_distance.Add(s2[1]);
					}
				}
			}

			// Same distance conversion as the subordinate branch, based on the first parsed skill.
			m_f_attack_distance = (System.Convert.ToInt32(m_arr_skill_distance[0]) * 0.6f / 15);
			
			// An enemy's hp is never loaded here, so whatever value was set on the component
			// beforehand becomes its full hp.
			m_f_char_hp_first = m_f_char_hp;
			m_f_char_speed = 0.5f;
			
			transform.Find("hp").gameObject.SetActive(true);
			
			transform.GetComponent<UISprite>().atlas = Resources.Load("char" + (m_i_char_no + 1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_";
			transform.GetComponent<M_CHARACTER_VS>().m_slider_hp.value = 1;
			transform.GetComponent<M_CHARACTER_VS>().m_slider_top_hp.value = 1;
			b_attack = false;
			b_move_enable = true;
		}


		// Resetting to READY and playing its animation clears any DEATH or SUFFER state left from
		// earlier use of this object.
		e_state = E_CHARSTATE.READY;
		play_char_ani();

		draw_score_reset();

		draw_char_start_effect_init();

		init_fire_spr_case();
	}

	public void init_fire_spr_case()
	{
		// Only for these one-based character numbers is the projectile sprite switched to the
		// character's attack sprite; others keep the sprite the fire object already has.
		if(m_i_char_no+1 == 2 || m_i_char_no+1 == 3 || m_i_char_no+1 == 7 || m_i_char_no+1 == 9 || m_i_char_no+1 == 13 || m_i_char_no+1 == 15)
		{
			m_obj_fire.transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1)+ "_attack";
			m_obj_fire.transform.GetComponent<UISprite>().MakePixelPerfect();
		}
	}


	public void init_skill_fire_spr_case(int a_skill_num)
	{
		// Builds the skill projectile sprite name from the padded one-based number, e.g. character
		// 2 and skill 3 give "char_03_skill_3".
		m_obj_fire.transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1)+ "_skill_" + a_skill_num;
		m_obj_fire.transform.GetComponent<UISprite>().MakePixelPerfect();
	}

	

	//캐릭터들이 데미지 입었을 경우
	public void on_char_suffer(int a_power, GameObject a_enemy_obj)
	{
		float power = a_power;
		float def = m_i_char_def;
		
		// Damage counts only if the attacker is within 0.8 world units, which also covers
		// projectiles since they pass their own object in.
		float distance = Vector3.Distance(transform.position, a_enemy_obj.transform.position);
		
		if(e_state != E_CHARSTATE.DEATH && distance < 0.8f && gameObject.activeSelf && distance < 0.8f)
		{
			b_suffer = true;
			
			e_state = E_CHARSTATE.SUFFER;	//현재 캐릭터 스테이트 : Suffer
			
			// While attacking, the attack animation is kept and only state, hp and effects change.
			if(!b_attack)
			{
				play_char_ani();	//캐릭터 Ani 변경
			}
			
			m_obj_effect.SetActive(true);
			
			{
				//상처 판정
				if((0.1f * power) + (0.8f * (power-def)) > 0)
				{
					m_f_char_hp -= (0.1f * power) + (0.8f * (power-def));
					draw_score_label(Mathf.RoundToInt((0.1f * power) + (0.8f * (power-def))));

					//hp 슬라이드 바 표시
					m_slider_hp.sliderValue = m_f_char_hp / m_f_char_hp_first ;
					
					//실질적 hp 바 표시
					m_slider_top_hp.sliderValue = m_f_char_hp / m_f_char_hp_first ;
				}
				else
				{
					draw_score_label(0);	//상처 입음 수치 표시
				}
				
				// Death is only flagged here; the death sound, animation and V_BATTLE notice wait
				// for draw_char_suffer_release 0.4 seconds later.
				if(m_f_char_hp <= 0)
				{
					e_state = E_CHARSTATE.DEATH;
				}
			}
			
			Invoke("draw_char_suffer_release", 0.4f);		//초기화
		}
	}

	//상처 입은 뒤 후처리
	void draw_char_suffer_release()
	{
		//상처 판정 제거
		draw_score_reset();
		m_obj_effect.SetActive(false);
		
		if(e_state != E_CHARSTATE.DEATH)
		{
			// Removes any other pending release from repeated hits so one release restores READY.
			CancelInvoke("draw_char_suffer_release");
			b_attack = false;
			b_suffer = false;
			e_state = E_CHARSTATE.READY;				//현재 캐릭터 스테이트 : 준비상태
			
			if(!b_attack)
			{
				play_char_ani();		//캐릭터 Ani 변경
			}
		}
		else
		{

			G_SOUND.instance.play_character_sound(1);	//캐릭터 사망 사운드 플레이

			//해당 캐릭터 사망처리 - >`index num`에 해당하는 캐릭터 번호 호출
			CancelInvoke();
			// Leaving both flags set keeps on_punch and the approach logic blocked for good.
			b_attack = true;
			b_suffer = true;
			e_state = E_CHARSTATE.DEATH;				//현재 캐릭터 스테이트 : 사망

			play_char_ani();		//캐릭터 Ani 실행
			
			// Hands the slot index and target side to V_BATTLE so it can bring in the next
			// character.
			V_BATTLE.instance.on_char_change_after_death(m_char_index_num, m_i_character_case);	//자신이 사망하였을 경우 다음 캐릭터 설정

			draw_char_start_effect_reset();
		}
	}

	//상처 판정 숫자 표시 출력
	public void draw_score_label(int a_score)
	{
		m_label_score.text = a_score.ToString();
	}

	//캐릭터 UI depth 표시
	public void draw_char_char_depth()
	{
		// Converts local height into draw order so lower characters draw over higher ones: y 12.7
		// gives depth -12, y -5.3 gives 5.
		if(this.transform.localPosition.y > 0)
		{
			transform.GetComponent<UISprite>().depth = - (int)this.transform.localPosition.y;
		}
		else
		{
			transform.GetComponent<UISprite>().depth = Mathf.Abs((int)this.transform.localPosition.y);
		}
	}

	//캐릭터 스킬 공격
	public void on_punch(int a_punch_kind)
	{
		// Kind and range are read before the lock check, so a bad index throws even when no attack
		// would happen.
		int a = System.Convert.ToInt32(m_arr_skill_kind[a_punch_kind]);
		// Range in world units: 10 gives 10 * 0.08 / 10 = 0.08.
		m_f_fireDistance = System.Convert.ToInt32(m_arr_skill_distance[a_punch_kind]) * 0.08f / 10;
		
		if(!b_attack && e_state != E_CHARSTATE.DEATH)
		{
			switch(a)
			{
			case 0: //일반

				G_SOUND.instance.play_character_sound(4);	//캐릭터 공격 사운드

				b_attack = true;

				// Melee applies damage at once to the current target, which still checks the 0.8
				// distance itself.
				m_obj_enemy.transform.GetComponent<M_CHARACTER_VS>().on_char_suffer(m_i_char_power, this.gameObject);	//타격 데미지 입음 판정

				transform.GetComponent<UISpriteAnimation>().frameIndex = 0;
				e_state = E_CHARSTATE.ATTACK;					//캐릭터 스테이트 : 공격
				play_char_ani();

				// m_f_char_speed is the delay before the lock is released, so a smaller value
				// means faster attacks.
				Invoke("resetPunch", m_f_char_speed);						//캐릭터 공격속도
				break;
			case 1: //원거리

				b_attack = true;

				transform.GetComponent<UISpriteAnimation>().frameIndex = 0;
				e_state = E_CHARSTATE.ATTACK;					//캐릭터 스테이트 : 공격
				play_char_ani();

				// Ranged attacks hand position, power and range to the projectile, which deals the
				// damage later.
				m_obj_fire.on_fire(this.gameObject.transform.position, m_i_char_power, m_f_fireDistance);	//캐릭터 원거리 공격, 공격력

				Invoke("resetPunch", m_f_char_speed);						//캐릭터 공격속도
				break;
			case 2: //공격버프.

				// Kinds 2 and 5 set no b_attack lock and play no animation, so they only change
				// stats for their duration.
				m_i_char_power *= 2;
				Invoke("reset_power_buff", 4f);

				break;
			case 3: //방어버프

				break;
			case 4: //힐링

				break;
			case 5: //스피드

				// About 0.385 seconds between attacks instead of 0.5, for 7 seconds.
				m_f_char_speed = 0.5f / 1.3f;				
				Invoke("reset_speed_buff", 7f);
				break;
			}

		}
	}

	//이펙트 공격버프
	public void reset_power_buff()
	{
		// Halving undoes the doubling when power has not changed in between, e.g. 25 to 50 and
		// back to 25.
		m_i_char_power /= 2;
	}

	//이펙트 스피드버프
	public void reset_speed_buff()
	{
		m_f_char_speed = 0.5f;
	}
	
	//캐릭터 이펙트 표현
	public void draw_char_effect()
	{
		m_obj_char_effects[0].SetActive(true);	//캐릭터들 이펙트 gameObject
		Invoke("draw_char_effect_reset", m_f_char_speed);
	}
	
	public void draw_char_effect_reset()
	{
		m_obj_char_effects[0].SetActive(false);	//캐릭터들 이펙트 gameObject
	}

	//캐릭터 공격 리셋  Ani 원래대로
	public void resetPunch()
	{
		// Also cancels the effect hide timer, so an active effect object stays on until something
		// else hides it.
		CancelInvoke("draw_char_effect_reset");
		CancelInvoke("resetPunch");

		draw_char_ani(0);					//캐릭터 준비 Ani로 전환
		b_attack = false;
	}

	//캐릭터 Ani
	public void draw_char_ani(int a_state)
	{
		// State 0 plays the looping run frames, state 1 plays the attack frames once; other values
		// do nothing.
		if(a_state == 0)
		{
			transform.GetComponent<UISprite>().atlas = Resources.Load("char" + (m_i_char_no + 1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run_";
			transform.GetComponent<UISpriteAnimation>().loop = true;
			transform.GetComponent<UISpriteAnimation>().Play();

		}
		else if(a_state == 1)
		{
			transform.GetComponent<UISprite>().atlas = Resources.Load("char" + (m_i_char_no + 1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_attack_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_attack_";
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().Play();
		}
	}

	//캐릭터 자동 움직임
	//적의 타격 거리 판정 실행 측정
	public void play_char_auto_move()
	{
		//적 위치 인식해서 캐릭터 이미지 변경
		if(transform.position.x < m_obj_enemy.transform.position.x)	
		{
			// Faces the enemy by turning 180 degrees on y when it is to the left; the hp bar's
			// parent is always set back to no y turn so the bar is never mirrored.
			transform.rotation = Quaternion.Euler(transform.rotation.x, 0, 0);
			m_slider_hp.transform.parent.rotation = Quaternion.Euler(transform.rotation.x, 0 ,0);
			
		}
		else
		{
			transform.rotation = Quaternion.Euler(transform.rotation.x, 0 + 180, 0);
			m_slider_hp.transform.parent.rotation = Quaternion.Euler(transform.rotation.x, 0 ,0);
		}
		
		
		
		if(transform.position.y < m_obj_enemy.transform.position.y)		//내 포지션의 y축 값 < enemy 포지션의 y축 값
		{
			// The 0.01 dead zone stops the character from jittering up and down once it is level
			// with the enemy.
			if(Mathf.Abs(transform.position.y - m_obj_enemy.transform.position.y) > 0.01f)
			{
				// Vertical lining up runs at 0.7 units per second, on every frame and even while
				// attacking.
				transform.Translate(Vector3.up * Time.deltaTime * 0.7f);	//캐릭터가 한번 찍은 방향 -> 
			}
		}
		
		
		else if(transform.position.y > m_obj_enemy.transform.position.y)		//내 포지션의 y축 값 > enemy 포지션의 y축 값
		{
			if(Mathf.Abs(transform.position.y - m_obj_enemy.transform.position.y) > 0.01f)
			{
				transform.Translate(Vector3.down * Time.deltaTime * 0.7f);	//캐릭터가 한번 찍은 방향 -> 
			}
		}
		
		if(!b_attack)
		{
			//캐릭터는 몹의 거리가 공격가능 거리보다 가까워 질 때 까지 움직인다.
			if((m_f_attack_distance * 2) < Vector3.Distance(transform.position, m_obj_enemy.transform.position))
			{
				transform.position = Vector3.MoveTowards(transform.position, 
				                                         new Vector3(m_obj_enemy.transform.position.x, 
				            														      m_obj_enemy.transform.position.y, 
				                                                      m_obj_enemy.transform.position.z), 
				                                         				Time.deltaTime * 0.5f);
			}
			else
			{
				//타깃 몹이 tempObj이면 공격 하지 않는다.
				if(m_obj_enemy.name != "tempObj")
				{
					//적이 사망하면 다음 적 호출
					if(m_obj_enemy.transform.GetComponent<M_CHARACTER_VS>().e_state == E_CHARSTATE.DEATH)	//offense : 공격측
					{
						// When the target is already dead it asks V_BATTLE for a new one and skips
						// this frame's attack.
						m_obj_enemy = V_BATTLE.instance.on_change_enemy(m_i_character_case);
						b_move_enable = false;
						return;
					}
					
					if(m_obj_enemy.transform.GetComponent<M_CHARACTER_VS>().e_state != E_CHARSTATE.DEATH)
					{
						// Automatic attacks always use skill slot 0.
						on_punch(0);	//공격 모션
					}

					// -Vector3.left is local right, and the y turn above makes local right point
					// toward the enemy, so this nudges the character forward at 0.3 units per
					// second.
					transform.Translate(-Vector3.left * Time.deltaTime * 0.3f);
				}
			}
			
		}
		
	}


	//캐릭터 인식 실행
	public void on_char_first_change()
	{
		// Only stores the popup's chosen number; sprites still follow m_i_char_no.
		m_i_now_character = G_POPUP.instance.m_i_first_char_no;
		draw_char_ani(0);
	}


	//캐릭터 이펙트 표현 init
	public void draw_char_start_effect_init()
	{
		m_obj_char_start_effect.SetActive(true);
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation>().Play();
		// The start effect lasts one attack interval, 0.5 seconds after init_character.
		Invoke("draw_char_start_effect_reset", m_f_char_speed);
	}

	//캐릭터 이펙트 표현 reset
	public void draw_char_start_effect_reset()
	{
		m_obj_char_start_effect.SetActive(false);
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
	}

	//캐릭터 Ani 설정
	public void play_char_ani()
	{
		switch(e_state)
		{
		case E_CHARSTATE.READY:
			transform.GetComponent<UISpriteAnimation>().loop = true;
			// The run prefix has no trailing underscore, unlike the attack and damage prefixes.
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_run";
			transform.GetComponent<UISprite>().MakePixelPerfect();	//Sprite를 그림 크기에 맞게 자동 설정!
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive(false);
			break;
		case E_CHARSTATE.ATTACK:
			transform.GetComponent<UISpriteAnimation>().loop = true;									
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_attack_";
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive(false);
			break;
		case E_CHARSTATE.SUFFER:
			transform.GetComponent<UISpriteAnimation>().loop = false;									
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_damage_";
			
			transform.GetComponent<UISpriteAnimation>().Play();		
			
			// The damage number is revealed and its alpha, scale and position tweens play;
			// draw_score_reset rewinds them so the next hit plays them again.
			m_obj_score.SetActive(true);
			m_obj_score.transform.GetComponent<TweenAlpha>().Play();
			m_obj_score.transform.GetComponent<TweenScale>().Play();
			transform.GetComponent<UISprite>().MakePixelPerfect();
			m_obj_score.transform.GetComponent<TweenPosition>().Play();
			break;
		case E_CHARSTATE.DEATH:
			// Sets the first death frame directly so the death pose shows at once.
			transform.GetComponent<UISprite>().spriteName = "char_" + string.Format("{0:00}", m_i_char_no+1)+ "_death_01";
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_" + string.Format("{0:00}", m_i_char_no+1) + "_death";
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive(false);
			break;
		}
	}

	//상처 판정 리셋
	public void draw_score_reset()
	{
		m_obj_score.SetActive(false);
		// Clearing the text keeps an old number from flashing when the popup is shown again.
		m_label_score.text = "";
		m_obj_score.transform.GetComponent<TweenAlpha>().ResetToBeginning();
		m_obj_score.transform.GetComponent<TweenScale>().ResetToBeginning();
		m_obj_score.transform.GetComponent<TweenPosition>().ResetToBeginning();
	}
}
