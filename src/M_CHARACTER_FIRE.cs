/*
 * Drives one pooled player projectile. on_fire sets its direction from the player character's
 * facing, places it next to the firing point and slides it sideways with a 0.2 second NGUI
 * TweenPosition. The object stays active only while in flight. Either the tween's finish callback
 * or a trigger hit on a living enemy calls init_fire, which hides the projectile again. Kinds 0
 * and 3 fly as invisible bullets, and any other kind flies as a visible missile.
 */
using UnityEngine;

public class M_CHARACTER_FIRE : MonoBehaviour
{
    Vector3 m_pos_firstPos;
    float t1 = 0;
    float t_attack1 = 0;
    public bool b_fire = false;

    float t2 = 0.1f;
    public float m_f_fireDistance = 20f;
    float m_f_fire_startXpos;
    float t_attack2 = 0.1f;
    public int m_i_power = 0;

    float m_f_fire_xAxis = 0.15f;
    float m_f_fire_yPos = 0.15f;

    bool m_b_crash = false;
    bool m_b_friend = false;

    public bool m_b_critical = false;

    Transform tf;


    /// <summary>
    /// Returns the projectile to the pool. It re-enables the sprite that bullets hide, so a later
    /// missile shot is visible, then clears the flight flags and deactivates the object.
    /// </summary>
    public void init_fire()
    {
        b_fire = false;
        m_b_crash = false;
        GetComponent<UISprite>().enabled = true;
        this.gameObject.SetActive(false);
    }


    public void on_fire(Transform a_pos, int a_power, float a_f_fireDistance,float a_fire_height_pos,int a_fire_kind)
    {
        t1 = 0;
        b_fire = true;
        m_i_power = a_power;
        m_f_fireDistance = 0;


        if (a_fire_kind == 0 || a_fire_kind == 3)//탄환, 크리티컬탄환 
        {
            GetComponent<UISprite>().spriteName = "char_02_attack";
            m_f_fireDistance = 0;
            m_f_fire_yPos = 0.15f;

            // rotation.y is the quaternion's y component, which is 0 only when the character has
            // no Y turn, so any turn counts as facing left. Facing sets the sign of travel and
            // whether the projectile is flipped 180 degrees.
            if (V_GAME.instance.m_obj_character.transform.rotation.y == 0)
            {
                m_f_fire_xAxis = 1f;
                // Example: an a_f_fireDistance of 2 gives a 60 unit tween, half the 120 units a
                // missile gets from the same value.
                m_f_fireDistance = a_f_fireDistance * 30;
                gameObject.transform.rotation = Quaternion.Euler(0f,0f,0f);
                m_f_fire_startXpos = 0.1f;
            }
            else
            {
                m_f_fire_xAxis = -1f;
                m_f_fireDistance = a_f_fireDistance * 30;
                gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                m_f_fire_startXpos = -0.1f;
            }

            GetComponent<UISprite>().enabled = false;


            if (a_fire_kind == 3)
            {
                m_b_critical = true;

            }
            else
            {
                m_b_critical = false;
            }

        }
        else//미사일
        {
            m_f_fireDistance = 0;

            // Missile height scales the given value, so 40 becomes 0.14 above the firing point.
            m_f_fire_yPos = a_fire_height_pos * 0.0035f;
            m_b_critical = false;

            if (V_GAME.instance.m_obj_character.transform.rotation.y == 0)
            {
                m_f_fire_xAxis = 1f;
                m_f_fireDistance = a_f_fireDistance * 60;
                gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                m_f_fire_startXpos = 0.1f;
            }
            else
            {
                m_f_fire_xAxis = -1f;
                m_f_fireDistance = a_f_fireDistance * 60;
                gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                m_f_fire_startXpos = -0.1f;
            }


            GetComponent<UISprite>().enabled = true;
        }

        // The collider takes the sprite's width even when the sprite is hidden, and always uses a
        // height of 60.
        GetComponent<BoxCollider>().size = new Vector3(GetComponent<UISprite>().width, 60f, 0);

        transform.position = new Vector3(a_pos.transform.position.x + m_f_fire_startXpos, a_pos.transform.position.y + m_f_fire_yPos, a_pos.transform.position.z);


        
        // Begin starts the tween, and from and to are then overwritten in local space. The path
        // runs m_f_fire_xAxis * m_f_fireDistance along local x from the shifted start.
        TweenPosition a_tween = TweenPosition.Begin(gameObject, 0.2f, new Vector3(transform.localPosition.x + m_f_fire_startXpos, transform.localPosition.y, transform.localPosition.z));
        a_tween.from = new Vector3(transform.localPosition.x + m_f_fire_startXpos, transform.localPosition.y, transform.localPosition.z);
        a_tween.to = new Vector3(transform.localPosition.x + m_f_fire_startXpos + (m_f_fire_xAxis * m_f_fireDistance), transform.localPosition.y, transform.localPosition.z);
        a_tween.eventReceiver = this.gameObject;

        // When the tween ends without a hit, NGUI calls init_fire by name on eventReceiver, so
        // renaming that method stops the recycle.
        a_tween.callWhenFinished = "init_fire";

        this.gameObject.SetActive(true);
    }



    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ENEMY")
        {
            // An enemy already in the DEATH state lets the shot pass through.
            if (other.transform.GetComponent<M_ENEMY>().e_state != M_ENEMY.E_ENEMYSTATE.DEATH)
            {
                G_SOUND.instance.play_character_sound(3);
                gameObject.SetActive(false);
                init_fire();
            }
        }


    }


}
