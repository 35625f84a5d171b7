/*
 * Runs a step-by-step tutorial that starts only when no "tutorial" key is in PlayerPrefs. A
 * coroutine shows one obj_tutorial panel at a time. At each step it waits until m_b_click turns
 * true, then clears it. on_tutorial_true raises that flag, but only while the key is still
 * missing. After the second step the coroutine hides all panels, resets the client nick value and
 * opens popup 15. At the end it resets the client tutorial value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class V_TUTORIAL : MonoBehaviour {
    /// <summary>
    /// Awake assigns only the first instance, so a later copy never replaces it.
    /// </summary>
    public static V_TUTORIAL instance;

    private void Awake()
    {
        if(!instance)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Polled once per frame by play_tutorial and reset after each step.
    /// </summary>
    public bool m_b_click;
    public GameObject[] obj_tutorial;
    public GameObject[] m_story;
    public GameObject[] m_char_change;
    public GameObject m_story_pop;
    private void Start()
    {
        if(!PlayerPrefs.HasKey("tutorial"))
        {
            init_tutorial();
        }
    }

    public void init_tutorial()
    {
        StartCoroutine("play_tutorial");
       
    }




    /// <summary>
    /// Shows only the entry whose index equals a_scene. With four entries and a_scene 2, index 2 is
    /// on and 0, 1 and 3 are off. An index out of range hides them all.
    /// </summary>
    public void draw_strory(int a_scene)
    {
        for (int a = 0; a < m_story.Length; a++)
        {
            if (a_scene == a)
            {
                m_story[a].SetActive(true);
            }
            else
            {
                m_story[a].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rule as draw_strory, applied to m_char_change.
    /// </summary>
    public void draw_char_change(int a_char)
    {
        for (int a = 0; a < m_char_change.Length; a++)
        {
            if (a_char == a)
            {
                m_char_change[a].SetActive(true);
            }
            else
            {
                m_char_change[a].SetActive(false);
            }
        }
    }

    public void close_story()
    {
        m_story_pop.SetActive(false);

    }


    /// <summary>
    /// Each step draws a panel, waits on the flag, then clears it. Without the reset, the next wait
    /// loop would pass at once and one click would skip every remaining step.
    /// </summary>
    IEnumerator play_tutorial()
    {


        draw_tutorial_open(0);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;


        draw_tutorial_open(1);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;


        draw_tutorial_close();
        // The nick step runs between steps 1 and 2, behind popup 15, and waits on the same flag.
        G_CLIENT_DATA.instance.getset_nick = 0;
        G_POPUP.instance.pop_open(15);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;


        draw_tutorial_open(2);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(3);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(4);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(5);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(6);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(7);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(8);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(9);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(10);
        // Step 10 moves on by itself after 4 real seconds. Setting the flag makes the loop below
        // exit at once.
        yield return new WaitForSecondsRealtime(4);
        m_b_click = true;
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(11);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(12);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_open(13);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;


        draw_tutorial_open(14);
        while (!m_b_click)
        {
            yield return null;
        }
        m_b_click = false;

        draw_tutorial_close();
        G_CLIENT_DATA.instance.getset_tutorial = 0;
        
    }

    /// <summary>
    /// Once the "tutorial" key exists, clicks no longer advance anything.
    /// </summary>
    public void on_tutorial_true()
    {
        if(!PlayerPrefs.HasKey("tutorial"))
        {
            m_b_click = true;
        }
    }

    /// <summary>
    /// Closing every panel first keeps only one visible. a_num must be a valid index.
    /// </summary>
    public void draw_tutorial_open(int a_num)
    {
        draw_tutorial_close();
        obj_tutorial[a_num].SetActive(true);
    }

    public void draw_tutorial_close()
    {
        for(int a = 0; a < obj_tutorial.Length; a++)
        {
            obj_tutorial[a].SetActive(false);
        }
    }

}
