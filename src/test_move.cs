/*
 * Every 0.01 seconds, checks how far this object is from charPos. At 0.3 to 0.6 units it turns
 * toward the target, plays walk frames and moves closer. Below 0.35 it plays attack frames
 * instead.
 */
using UnityEngine;

public class test_move : MonoBehaviour {
    public Transform charPos;
    float t;
    float t1 = 0.0f;
    float t2 = 0.01f;

    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {

        t += Time.deltaTime;
        if (t > t1)
        {
            // Schedules the next check 0.01 seconds after the current time.
            t1 = t2 + t;
            float dist = Vector3.Distance(gameObject.transform.position, charPos.position);
            if (0.3f < dist && 0.6f > dist)
            {

                gameObject.transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_14_walk";
                Vector3 charPos1 = charPos.position;
                if (charPos1.x < gameObject.transform.position.x)
                {
                    transform.rotation = Quaternion.Euler(transform.rotation.x, 180, 0);
                }
                else
                {
                    transform.rotation = Quaternion.Euler(transform.rotation.x, 0, 0);
                }
                // The factor grows with Time.time. At 100 seconds it is 0.07, so each tick covers
                // 7% of the gap.
                transform.position = Vector3.Lerp(transform.position, charPos.position, Time.time * 0.0007f);
            }

            // This range overlaps the walk range, so attack replaces walk here.
            if (0.3f < dist && 0.35f > dist)
            {
                gameObject.transform.GetComponent<UISpriteAnimation>().namePrefix = "enemy_14_attack";
            }
        }
    }
}
