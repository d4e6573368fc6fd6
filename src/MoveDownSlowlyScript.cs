/*
 * Moves this object down every frame while the game is playing. A coroutine re-reads the score
 * once per second to pick the speed, so speed changes lag the score by up to a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveDownSlowlyScript : MonoBehaviour
{
    float speed;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(updateSpeed());
    }


  IEnumerator updateSpeed()
    {
        while (true) {
            // A score of 50 or less gives 0.4, 51 to 99 gives 0.5, and 100 or more gives 0.6.
            int score = ScoreManager.instance.score;
            if (score <= 50)
            {
                speed = 0.4f;
            }
            else if (score > 50 && score < 100)
            {
                speed = 0.5f;
            }else if (score >= 100)
            {
                speed = 0.6f;
            }else
            {
                speed = 0.45f;
            }

            yield return new WaitForSeconds(1);
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (GameController.instance.state == GameStates.playing.ToString())
        {


            // Speed is in units per second; at 0.5 and a 1/60 s frame, the object moves about
            // 0.0083 units.
            float d = Time.smoothDeltaTime * speed;
            gameObject.transform.Translate(new Vector3(0, -d, 0));
        }
    }
}
