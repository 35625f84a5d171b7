/*
 * Moves a projectile in steps along its local x axis on each physics tick and checks its distance
 * to every enemy in V_GAME's list every 0.1 seconds. on_fire or on_fire_friend arms it 0.1 above
 * the given position and activates it. A hit, or a drop back to the source height, calls
 * init_fire, which disables its Rigidbody2D and hides it. Start also calls init_fire, so the
 * object begins hidden.
 */
using UnityEngine;

public class M_CHARACTER_FIRE_FRIEND : MonoBehaviour
{
    Vector3 m_pos_firstPos;
    float t1 = 0;
    float t_attack1 = 0;
    public bool b_fire = false;

    float t2 = 0.1f;
    public float m_f_fireDistance = 0.08f;

    float t_attack2 = 0.1f;
    int m_i_power = 0;

    float m_f_fire_yPos = 0.1f;

    bool m_b_crash = false;
    bool m_b_friend = false;



    // Use this for initialization
    void Start()
    {
        init_fire();
    }



    void FixedUpdate()
    {
        if (b_fire)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so both timers count physics
            // time.
            t1 += Time.deltaTime;
            t_attack1 += Time.deltaTime;

            // Physics on the Rigidbody2D is switched on 0.1 seconds into flight and stays on until
            // init_fire turns it off.
            if (t1 > t2)
            {
                gameObject.transform.GetComponent<Rigidbody2D>().simulated = true;
                t1 = 0;

            }
            // The shot lives while it stays above the source height. It spawns at a_pos.y + 0.1
            // (e.g. 1.1 for an a_pos.y of 1) and ends once y falls to 1.0 or below.
            if (transform.position.y > m_pos_firstPos.y - m_f_fire_yPos)
            {
                transform.Translate(m_f_fireDistance, 0, 0);
            }
            else
            {
                b_fire = false;
                init_fire();
            }

            if (t_attack1 > t_attack2)
            {
                play_check_fire();
                t_attack1 = 0;
            }

        }
    }

    void init_fire()
    {
        gameObject.transform.GetComponent<Rigidbody2D>().simulated = false;
        // Each reset raises the object by the same 0.1 offset, but on_fire overwrites the position
        // before the object is reused.
        transform.position = new Vector3(transform.position.x, transform.position.y + m_f_fire_yPos, transform.position.z);
        b_fire = false;
        m_b_crash = false;
        gameObject.SetActive(false);
    }

    public void on_fire(Vector3 a_pos, int a_power, float a_f_fireDistance)
    {
        b_fire = true;
        m_i_power = a_power;
        m_f_fireDistance = a_f_fireDistance;
        t1 = 0;
        t_attack1 = 0;

        transform.position = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);

        m_pos_firstPos = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);
        
        
        this.gameObject.SetActive(true);

    }

    public void on_fire_friend(Vector3 a_pos, int a_power, float a_f_fireDistance)
    {
        b_fire = true;
        m_i_power = a_power;
        m_f_fireDistance = a_f_fireDistance;
        t1 = 0;
        t_attack1 = 0;

        transform.position = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);

        m_pos_firstPos = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);
        

        this.gameObject.SetActive(true);

        // Apart from clearing m_b_friend, this arms the shot exactly as on_fire does.
        m_b_friend = false;

    }


    public void play_check_fire()
    {
        // Every active, living enemy within 0.5 is damaged in the same check, so one shot can hit
        // several enemies. Each hit also calls both friend hooks on V_GAME.
        for (int i = 0; i < V_GAME.instance.m_obj_enemy.Length; i++)
        {
            if (Vector3.Distance(transform.position, V_GAME.instance.m_obj_enemy[i].transform.position) < 0.5f)
            {
                if (V_GAME.instance.m_obj_enemy[i].GetComponent<M_ENEMY>().e_state != M_ENEMY.E_ENEMYSTATE.DEATH)
                {
                    if (V_GAME.instance.m_obj_enemy[i].activeSelf)
                    {
                        V_GAME.instance.m_obj_enemy[i].transform.GetComponent<M_ENEMY>().on_enemy_suffer(m_i_power, 1);
                        V_GAME.instance.on_auto_enemy_get_friend1();
                        V_GAME.instance.on_auto_enemy_get_friend2();
                        m_b_crash = true;
                    }
                }
            }
        }


        // The shot is recycled only after the whole enemy list has been scanned.
        if (m_b_crash)
        {
            b_fire = false;
            init_fire();
        }

    }




}
