using UnityEngine;

/// <summary>
/// Handles the ball's landing on this platform, at most once per enable.
/// </summary>
public class PlatformColliderScript : MonoBehaviour
{
    bool shouldCollide = true;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        shouldCollide = true;
        // Child index 1 is hidden here and shown on landing, so the platform's child order must
        // keep it at index 1.
        gameObject.transform.GetChild(1).gameObject.SetActive(false);

    }

    void MoveGrandParentDown()
    {
        // Needs two ancestors. The grandparent sinks 0.6 units over 0.5 seconds.
        GameObject grandParent = gameObject.transform.parent.transform.parent.gameObject;
        iTween.MoveBy(grandParent, iTween.Hash("y", -0.6f, "time", .5f, "onComplete", "platformMovedDown",
            "oncompleteTarget", this.gameObject));
    }

    void platformMovedDown()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "player")
        {
            if (Player.instance.playerState == PlayerState.inTheAir.ToString() && shouldCollide)
            {
                // to check if ball is bouncing too fast

                //logic to get current system time
                System.DateTime epochStart = new System.DateTime(2016, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                // These are whole seconds, so the check below compares truncated values. Landings
                // at 10.0 s and 11.9 s give 10 and 11, a difference of 1, and still count as
                // quick.
                int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

                //time since the previous landing sound
                int time_diff = cur_time - SoundsManager.instance.previousTime;

                // if the ball bounces again within a second then the pitch increases
                // else it would set back to 1 indicating a lower pitch
                if (time_diff <= 1)
                {

                    // The stars are decided before increaseMultiplier, so they reflect the value
                    // from before this landing.
                    if (ScoreManager.instance.multiplier > 2)
                    {
                        //Show the stars
                        Player.instance.gameObject.transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        //disable the star
                        Player.instance.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }
                    ScoreManager.instance.increaseMultiplier();


                    SoundsManager.instance.increasePitch();

                    SoundsManager.instance.playSound(SoundsManager.instance.landedClip, SoundsManager.instance.landedSoundCurrentPitch);

                    // While the score is 3 or less the multiplier is reset after being raised, but
                    // the pitch increase still applies.
                    if (ScoreManager.instance.score <= 3) //to reset multiplier at the beginning
                    {
                        ScoreManager.instance.resetMultiplier();

                    }

                }
                else
                {
                   
                    //disable the star
                    Player.instance.gameObject.transform.GetChild(1).gameObject.SetActive(false);


                    ScoreManager.instance.resetMultiplier();

                    SoundsManager.instance.resetPitch();

                    SoundsManager.instance.playSound(SoundsManager.instance.landedClip, 1);

                }
                // Recorded in both branches, so each landing is timed against the previous one.
                SoundsManager.instance.previousTime = cur_time;


                // Only the OnEnable triggered by recycling clears this again.
                shouldCollide = false;   // not to enter collision when the player slide over the platform

                //Move the hole thing a little bit down
                MoveGrandParentDown();
                gameObject.transform.parent.transform.GetComponent<Spin>().stopRotating();
                gameObject.transform.GetChild(1).gameObject.SetActive(true);


             
                // The player is made kinematic and marked onGround before the score changes.
                Player.instance.setPlayerKinematic();
                Player.instance.playerState = PlayerState.onGround.ToString();

                //increase the score and update the labels
                    ScoreManager.instance.increaseScore();
                    // The score label takes this platform's material colour.
                    ScoreManager.instance.setScoreLabelColor(gameObject.transform.GetComponent<Renderer>().material.color);
                    ScoreManager.instance.setMultiplierLabel();

             
            }




        }
    }
}
