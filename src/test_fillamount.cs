/*
 * Refills a UISprite from empty to full, over a whole number of seconds from 1 to 7 picked at
 * start.
 */
using UnityEngine;

public class test_fillamount : MonoBehaviour {
    public UISprite me;
    float sec;
    float time;
    void Start () {
        me = gameObject.transform.GetComponent<UISprite>();
        sec = Random.Range(1, 8);
    }
	
	// Update is called once per frame
	void Update () {

        time += Time.deltaTime;
        if (time % sec > sec-0.1f)
        {
            time = 0;
        }
        me.fillAmount = time / sec;
    }
}
