/*
 * Moves the object every frame along a direction that is fixed at start, and can also add gravity
 * each frame as a plain displacement.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public float speed = 30;
    public bool gravity = false;

    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;

    Vector3 dir;

    // Use this for initialization
    void Start()
    {
        // Random angles serve as vector components and are normalized, then masked per component
        // by axis and offset by baseDir, so dir need not have length 1.
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }
    
    // Update is called once per frame
    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
