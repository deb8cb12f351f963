using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour {
    public Vector3 rotation;
    public Space space = Space.Self;

    // Update is called once per frame
    void Update () {
        // Multiplying by deltaTime makes rotation degrees per second, independent of frame rate.
        transform.Rotate (rotation * Time.deltaTime, space);
    }
}
