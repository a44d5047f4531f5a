/*
 * Gives the object a random yaw of 0 to 360 degrees at start.
 */
using UnityEngine;

public class RandomOrientationOnAwake : MonoBehaviour
{
    private void Start()
    {
        transform.rotation = Quaternion.Euler(0, Random.value * 360F, 0);
    }
}
