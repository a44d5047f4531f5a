/*
 * Spins the object about axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    
    public Vector3 axis = Vector3.up;
    public float speed;

    void Update()
    {
        transform.Rotate(axis, speed*Time.deltaTime);
    }

}
