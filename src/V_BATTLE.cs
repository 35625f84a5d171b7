/*
 * Sets up and referees a three-against-three battle scene: the player's fighters come from the
 * client character list, the opposing fighters from a delimited string, and a countdown label
 * plays before the fight. Start runs init_game, which places the slots, runs init_stage and starts
 * the countdown. Fighters report deaths back through the static instance, and the third death on
 * one side opens the lose or win popup. All team data is read from G_CLIENT_DATA.instance, so that
 * data must be filled before this scene starts.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class V_BATTLE : MonoBehaviour {
 /// <summary>
 /// Set in Awake, so other scripts can reach the scene through it from their own Start onwards; a
 /// second copy keeps the first as the instance.
 /// </summary>
 public static V_BATTLE instance ;
 
 public enum E_GAMESTATE
 {
  READY,
  START,
  END,

 }

 public E_GAMESTATE e_state;
 
 public Transform[] m_trs_EnemyPos;
 public GameObject[] m_obj_chars;
 public GameObject[] m_char_icon;

 public GameObject[] m_obj_chars_enemy;
 public GameObject[] m_char_enemy_icon;
 public UI2DSprite m_2dspr_bg;
 public GameObject[] m_obj_char_effects;

 public UILabel m_stage_title;
 
 public int m_i_char_level;
 public int m_i_char_power;
 public int m_i_char_def;
 public int m_f_char_hp;
 public int m_i_char_speed;

 private int m_i_enemy_level;
 private int m_i_enemy_power;
 private int m_i_enemy_def;
 private int m_i_enemy_hp;
 private int m_i_enemy_speed;
 
 /// <summary>
 /// Deaths counted per side since the last init_stage; a side loses when its count passes 2.
 /// </summary>
 private int char_death_count;
 private int enemy_death_count;
 
 private string[] m_s_data;
 
 public GameObject m_obj_tempObj;
 /// <summary>
 /// Fallback target returned by on_change_enemy when no living fighter is found; Start seeds it
 /// with m_obj_tempObj.
 /// </summary>
 GameObject returnObj;
 
 private float f_timestart;

 public bool m_b_buff_speed = false;
 
 /// <summary>
 /// Runs after every Awake, so instance is already set when this setup runs.
 /// </summary>
 void Start()
 {
  returnObj = m_obj_tempObj;
  init_game();
  init_stage();
 }

 void Awake()
 {
  if(!instance)
   instance = this;
 }

 /// <summary>
 /// Order matters: the slots are positioned and filled before the countdown coroutine starts. The
 /// coroutine is started by name, so it can also be stopped by name.
 /// </summary>
 public void init_game()
 {
  draw_char_pos_name();
  draw_pos_init();
  init_stage();
  G_CLIENT_DATA.instance.g_i_gamePlay_char = 0;

  StartCoroutine("play_stage_title");
 }
 
 /// <summary>
 /// Waits in realtime, so the countdown keeps its 2.1 second length (0.3 × 3 + 0.5 + 0.7) whatever
 /// Time.timeScale is. The bracketed codes are NGUI colour markup, and [-] closes them.
 /// </summary>
 IEnumerator play_stage_title()
 {
  m_stage_title.text = "1";
  yield return new WaitForSecondsRealtime(0.3f);
  m_stage_title.text = "2";
  yield return new WaitForSecondsRealtime(0.3f);
  m_stage_title.text = "3";
  yield return new WaitForSecondsRealtime(0.3f);
  m_stage_title.text = "[FFED00FF]READY[-]";
  yield return new WaitForSecondsRealtime(0.5f);
  m_stage_title.text = "[FF0000FF]FIGHT![-]";
  yield return new WaitForSecondsRealtime(0.7f);

  m_stage_title.text = string.Empty;
 }

 float t = 0f;
 float t1 = 0f;


 float t2 = 0.3f;

 /// <summary>
 /// Player and opposing slots get the same local offsets: slot 0 at the origin, slot 1 at (-95,
 /// -101) and slot 2 at (0, -198).
 /// </summary>
 public void draw_pos_init()
 {
  m_obj_chars[0].transform.localPosition = new Vector3(0f , 0f,0f);
  m_obj_chars[1].transform.localPosition = new Vector3(-95f,-101,0f);
  m_obj_chars[2].transform.localPosition = new Vector3(0f,-198,0f);

  m_obj_chars_enemy[0].transform.localPosition = new Vector3(0f ,0f,0f);
  m_obj_chars_enemy[1].transform.localPosition = new Vector3(-95f,-101,0f);
  m_obj_chars_enemy[2].transform.localPosition = new Vector3(0f,-198,0f);
 }

 /// <summary>
 /// Resets the death counters and time scale, then fills both teams. The arrays must hold at least
 /// three entries, because slots 0 to 2 are indexed directly.
 /// </summary>
 public void init_stage()
 {
  char_death_count = 0;
  enemy_death_count = 0;
  play_timeScale_init();
  // The integer Random.Range excludes its upper bound, so this loads either "vs_bg1" or "vs_bg2".
  m_2dspr_bg.sprite2D = Resources.Load("vs_bg" + UnityEngine.Random.Range(1,3),typeof(Sprite)) as Sprite;
   
  draw_enemy_init();
  
  // For every slot j, the whole character list is scanned again; slot j's own fighter is
  // initialised only after that scan.
  for(int j = 0; j < m_obj_chars.Length;j++)
  {
   for(int k = 0; k < G_CLIENT_DATA.instance.g_json_char_get_list.Count; k++)
   {
    // char_join 1, 2 or 3 puts that character into slot 0, 1 or 2 and links it to the opposing
    // fighter in the same slot. Case 0 marks the player side and case 1 the opposing side. If two
    // entries share a slot, the later one wins.
    if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_join").i) == 1)
    {
     m_obj_chars[0].transform.GetComponent<M_CHARACTER_VS>().m_i_char_no 
      = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_no").i);
     m_obj_chars[0].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 0;
     m_obj_chars[0].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 0;
     m_obj_chars[0].transform.GetComponent<M_CHARACTER_VS>().m_obj_enemy =  m_obj_chars_enemy[0].gameObject;      
     m_obj_chars_enemy[0].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 1;
     m_obj_chars_enemy[0].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 0;
    }
    if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_join").i) == 2)
    {
     m_obj_chars[1].transform.GetComponent<M_CHARACTER_VS>().m_i_char_no 
      = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_no").i);
     m_obj_chars[1].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 0;
     m_obj_chars[1].transform.GetComponent<M_CHARACTER_VS>().m_obj_enemy =  m_obj_chars_enemy[1].gameObject;
     m_obj_chars_enemy[1].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 1;
     m_obj_chars[1].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 1;
     m_obj_chars_enemy[1].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 1;
    }

    if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_join").i) == 3)
    {
     m_obj_chars[2].transform.GetComponent<M_CHARACTER_VS>().m_i_char_no 
      = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_no").i);
     m_obj_chars[2].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 0;
     m_obj_chars[2].transform.GetComponent<M_CHARACTER_VS>().m_obj_enemy =  m_obj_chars_enemy[2].gameObject;
     m_obj_chars_enemy[2].transform.GetComponent<M_CHARACTER_VS>().m_i_character_case = 1;
     m_obj_chars[2].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 2;
     m_obj_chars_enemy[2].transform.GetComponent<M_CHARACTER_VS>().m_char_index_num = 2;
    }
    // Resets the rotation of the current slot j, whatever slot the entry just scanned belongs to.
    m_obj_chars[j].transform.localRotation = Quaternion.Euler(0 ,0 ,0);
   }
   m_obj_chars[j].transform.GetComponent<M_CHARACTER_VS>().init_character(0);
   m_char_icon[j].transform.GetComponent<M_FILLAMOUNT>().draw_init();
  }

  // Each '&'-separated entry describes one opposing fighter, in slot order. There must be no more
  // entries than opposing slots.
  string[] charList = G_CLIENT_DATA.instance.g_vs_user_info.Split('&');

  // Links each opposing fighter back to the player fighter in the same slot.
  for(int i = 0; i < charList.Length; i++)
  {
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().m_obj_enemy =  m_obj_chars[i].gameObject;
   // Comma fields 1, 3, 4 and 5 hold char_no, power, hp and def. For example, "x,7,x,50,300,20"
   // gives char_no 7, power 50, hp 300 and def 20. Fields 0 and 2 are not read, and a non-numeric
   // field makes Convert.ToInt32 throw.
   string[] t = charList[i].Split(',');
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().m_i_char_no = Convert.ToInt32(t[1]);
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().m_i_char_power = Convert.ToInt32(t[3]);
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().m_f_char_hp = Convert.ToInt32(t[4]);
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().m_i_char_def = Convert.ToInt32(t[5]);
   m_obj_chars_enemy[i].transform.localRotation = Quaternion.Euler(0 ,0 ,0);
   m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().init_character(1);
   m_char_enemy_icon[i].transform.GetComponent<M_FILLAMOUNT>().draw_init();
  }
 }

 /// <summary>
 /// Called with the dead fighter's slot and side. Its icon switches to the death look, its effect
 /// object is hidden, and that side's count goes up.
 /// </summary>
 public void on_char_change_after_death(int a_char_index_num, int a_i_character_case)
 {
  if(a_i_character_case == 0)
  {
   m_char_icon[a_char_index_num].transform.GetComponent<M_FILLAMOUNT>().draw_death();
   m_obj_chars[a_char_index_num].transform.GetComponent<M_CHARACTER_VS>().m_obj_effect.SetActive(false);
   char_death_count++;
  }else
  {
   m_char_enemy_icon[a_char_index_num].transform.GetComponent<M_FILLAMOUNT>().draw_death();
   m_obj_chars_enemy[a_char_index_num].transform.GetComponent<M_CHARACTER_VS>().m_obj_effect.SetActive(false);
   enemy_death_count++;
  }

  // The loss check comes first, so if both sides somehow reach three deaths, only the lose popup
  // opens.
  if(char_death_count > 2)
  {
   G_SOUND.instance.play_effect_sound(0);
   G_POPUP.instance.on_pop_vs_lose();
  }else if(enemy_death_count >2)
  {
   G_SOUND.instance.play_effect_sound(5);
   G_POPUP.instance.on_pop_vs_win();
  }
 }
 
 /// <summary>
 /// Only active player fighters receive on_punch. SendMessage reports an error if the receiver has
 /// no such method.
 /// </summary>
 public void on_char_punch(int a_punch_kind)
 {
  for(int i = 0; i < m_obj_chars.Length; i++)
  {
   if(m_obj_chars[i].gameObject.activeSelf == true)
    m_obj_chars[i].gameObject.SendMessage("on_punch",a_punch_kind);
  }
 }

 /// <summary>
 /// Resets the speed to normal Time.timeScale.
 /// </summary>
 public void on_buff_speed()
 {
  play_timeScale_init();
 }
 
 public void on_char_punch_to_enemy(int a_char_power, int a_attack_case)
 {
  
 }
 
 public void on_enemy_punch_to_char(int a_enemy_power, GameObject a_enemy_obj)
 {

 }

 /// <summary>
 /// Case 0 searches the opposing team and any other case searches the player team. The last living
 /// fighter in array order is returned. If every fighter is dead, the previous returnObj comes back
 /// unchanged.
 /// </summary>
 public GameObject on_change_enemy(int a_character_case)
 {
  if(a_character_case == 0)
  {
   for(int i = 0; i < m_obj_chars_enemy.Length; i++)
   {
    if(m_obj_chars_enemy[i].transform.GetComponent<M_CHARACTER_VS>().e_state != M_CHARACTER_VS.E_CHARSTATE.DEATH)
    {
     returnObj = m_obj_chars_enemy[i].gameObject;
    }
   }
  }else
  {
   for(int a = 0; a < m_obj_chars.Length; a++)
   {
    if(m_obj_chars[a].transform.GetComponent<M_CHARACTER_VS>().e_state != M_CHARACTER_VS.E_CHARSTATE.DEATH)
    {
     returnObj = m_obj_chars[a].gameObject;
    }
   }
  }
  return returnObj;
 }
 
 public void draw_enemy_init()
 {
 }

 /// <summary>
 /// Copies the stats of the vs_info entry whose enemy_no matches. The last match wins, and with no
 /// match the old values stay.
 /// </summary>
 void draw_join_enemy(int a_enemy)
 {
  for(int a = 0; a < G_CLIENT_DATA.instance.g_json_vs_info.Count; a++)
  {
   if((int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_no").i == a_enemy)
   {
    m_i_enemy_level = (int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_level").i;
    m_i_enemy_power = (int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_power").i;
    m_i_enemy_def = (int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_def").i;
    m_i_enemy_hp = (int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_hp").i;
    m_i_enemy_speed = (int)G_CLIENT_DATA.instance.g_json_vs_info[a].GetField("enemy_speed").i;
   }
  }
 }

 /// <summary>
 /// Builds a three-entry list, from slot 0 to slot 2, of the char_no joined to each slot. A slot
 /// with no joined character keeps 0.
 /// </summary>
 public void draw_char_pos_name()
 {
  ArrayList pos = new ArrayList();

  pos.Add(0);
  pos.Add(0);
  pos.Add(0);
  for(int j = 0; j < G_CLIENT_DATA.instance.g_json_char_get_list.Count; j++)
  {
   if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_join").i) == 1)
   {
    pos[0] = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_no").i);
    
   }
   if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_join").i) == 2)
   {
    pos[1] = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_no").i);
   }
   if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_join").i) == 3)
   {
    pos[2] = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[j].GetField("char_no").i);
   }
  }
 }

 /// <summary>
 /// Restores real-time speed; the countdown does not depend on this because it uses realtime waits.
 /// </summary>
 public void play_timeScale_init()
 {
  Time.timeScale = 1.0f;
 }
 
}
