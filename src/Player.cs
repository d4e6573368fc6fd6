using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance;

    public string playerState = PlayerState.onGround.ToString();
    public float jumpVelocity = 5;

    Rigidbody body;

    void Awake()
    {
        instance = this;
        body = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        // The first tap starts the round; a tap while the ball rests throws it up.
        if (GameController.instance.state == GameStates.waitingToStart.ToString())
        {
            GameController.instance.state = GameStates.playing.ToString();
            GameController.instance.showPanel(UIPanelsName.ingamePanel.ToString());
        }

        if (GameController.instance.state == GameStates.playing.ToString() && playerState == PlayerState.onGround.ToString())
        {
            body.isKinematic = false;
            body.velocity = Vector3.up * jumpVelocity;
            playerState = PlayerState.inTheAir.ToString();
        }
    }

    public void setPlayerKinematic()
    {
        body.isKinematic = true;
        body.velocity = Vector3.zero;
    }

    void OnBecameInvisible()
    {
        if (GameController.instance.state == GameStates.playing.ToString())
        {
            GameController.instance.showPanel(UIPanelsName.oneMoreChancepanel.ToString());
            Time.timeScale = 0;
        }
    }
}
