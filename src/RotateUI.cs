/*
 * Spins the object's transform around its Z axis each frame at an inspector-set speed and
 * direction.
 */
using UnityEngine;
public class RotateUI : MonoBehaviour {
    public enum dir { clockwise, anticlockwise }
    public dir rotationVector;
    public float rotationSpeed;
    void Update(){
        switch (rotationVector)
        {
            case dir.anticlockwise:
                transform.Rotate(0, 0, (rotationSpeed * Time.deltaTime));
                break;
            case dir.clockwise:
                // The negated delta reverses the anticlockwise case's positive Z angle.
                transform.Rotate(0, 0, (rotationSpeed* -Time.deltaTime));
                break;
        }
    }
}
