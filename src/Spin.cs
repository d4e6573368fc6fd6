using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 90;
    bool spinning = true;

    void Start()
    {
        setColor();
    }

    void Update()
    {
        if (spinning)
        {
            transform.Rotate(0, speed * Time.deltaTime, 0);
        }
    }

    public void stopRotating()
    {
        spinning = false;
    }

    public void resetPlatform()
    {
        spinning = true;
        setColor();
    }

    void setColor()
    {
        GetComponentInChildren<Renderer>().material.color = GameController.instance.nextColor();
    }
}
