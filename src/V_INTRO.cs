/*
 * On start, shows the first character object for 0.6 seconds of real time, then hides it and shows
 * the second one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class V_INTRO : MonoBehaviour
{

    public GameObject[] m_obj_char;

    private void Start()
    {
        StartCoroutine("intro_ani");
    }

    IEnumerator intro_ani()
    {
        m_obj_char[0].SetActive(true);
        m_obj_char[1].SetActive(false);
        yield return new WaitForSecondsRealtime(0.6f);
        m_obj_char[0].SetActive(false);
        m_obj_char[1].SetActive(true);
    }
}
