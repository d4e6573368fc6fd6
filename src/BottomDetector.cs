/*
 * A trigger that recycles the lowest obstacle through GameController and hides any "bastObject"
 * that enters it.
 */
using UnityEngine;

public class BottomDetector : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "childObstacles") {
            GameController.instance.swapObstacle();
        }

       if ( other.tag == "bastObject")
        {
            other.gameObject.SetActive(false);
        }
    }
}
