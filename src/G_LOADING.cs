/*
 * Loading screen: after a one-second wait it hides m_label_google, loads scene "1_Game"
 * asynchronously and shows progress on a slider and a percentage label.
 */
using UnityEngine;
using System;
using System.Collections;

public class G_LOADING : MonoBehaviour
{
    
    public UISlider m_slider_progress;
    public   UILabel m_label_progress;
    public GameObject m_label_google;
	void Start ()
    {
        StartCoroutine("loadAsync");
    }

    IEnumerator loadAsync()
    {
        yield return new WaitForSeconds(1.0f);
        m_label_google.SetActive(false);
        AsyncOperation operation = Application.LoadLevelAsync("1_Game");
      
        while (!operation.isDone)
        {
            m_slider_progress.value = operation.progress;
           // Convert.ToInt32 rounds rather than truncates, so progress 0.456 shows "46%".
           m_label_progress.text = Convert.ToInt32(operation.progress * 100) + "%";
            yield return operation.isDone;
        }
        
    }
}
