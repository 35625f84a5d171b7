/*
 * Moves a projectile forward by m_f_fireDistance along local x on each physics step for at most
 * 0.3 seconds. Every 0.05 seconds it checks whether it is within 0.8 of the opponent held by its
 * parent's M_CHARACTER_VS. A hit on a living, active opponent applies damage, plays sound 4 and
 * hides the shot through init_fire.
 */
using UnityEngine;

public class M_CHARACTER_FIRE_VS : MonoBehaviour
{
    Vector3 m_pos_firstPos;
    float t1 = 0;
    float t_attack1 = 0;
    public bool b_fire = false;

    float t2 = 0.3f;
    public float m_f_fireDistance = 0.08f;

    float t_attack2 = 0.05f;
    int m_i_power = 0;

    float m_f_fire_yPos = 0.1f;

    bool m_b_crash = false;



    // Use this for initialization
    void Start()
    {
        init_fire();
    }



    void FixedUpdate()
    {
        if (b_fire)
        {
            t1 += Time.deltaTime;


             // The lifetime check runs first and returns, so an expired shot neither checks for a
             // hit nor moves. At a 0.02 second fixed step that is about 15 steps, or roughly 1.2
             // units at the default step of 0.08.
             if (t1 > t2)
            {
                b_fire = false;
                init_fire();
                t1 = 0;
                return;
            }

            t_attack1 += Time.deltaTime;

            if (t_attack1 > t_attack2)
            {
                play_check_fire();
                t_attack1 = 0;
            }
            transform.Translate(m_f_fireDistance, 0, 0);
        }
    }

    void init_fire()
    {
        gameObject.transform.GetComponent<Rigidbody2D>().simulated = false;
        transform.position = new Vector3(transform.position.x, transform.position.y + m_f_fire_yPos, transform.position.z);
        b_fire = false;
        m_b_crash = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// a_f_fireDistance is not read here, so the step size stays whatever m_f_fireDistance holds on
    /// the component.
    /// </summary>
    public void on_fire(Vector3 a_pos, int a_power, float a_f_fireDistance)
    {
        b_fire = true;
        m_i_power = a_power;
        t1 = 0;
        t_attack1 = 0;

        transform.position = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);

        m_pos_firstPos = new Vector3(a_pos.x, a_pos.y + m_f_fire_yPos, a_pos.z);


        this.gameObject.SetActive(true);

    }

    public void play_check_fire()
    {
        // The opponent is read from the parent on every check, so this object must stay a child of
        // an object with M_CHARACTER_VS.
        GameObject a_obj_enemy = transform.parent.gameObject.transform.GetComponent<M_CHARACTER_VS>().m_obj_enemy;

        if (Vector3.Distance(transform.position, a_obj_enemy.transform.position) < 0.8f)
        {
            if (a_obj_enemy.transform.GetComponent<M_CHARACTER_VS>().e_state != M_CHARACTER_VS.E_CHARSTATE.DEATH)
            {
                if (a_obj_enemy.activeSelf)
                {
                    // The projectile passes itself, so the opponent's handler receives this
                    // object.
                    a_obj_enemy.transform.GetComponent<M_CHARACTER_VS>().on_char_suffer(m_i_power, this.gameObject);
                    m_b_crash = true;
                }
            }
        }


        if (m_b_crash)
        {
            G_SOUND.instance.play_character_sound(4);
            b_fire = false;
            init_fire();
        }

    }




}
