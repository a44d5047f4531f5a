/*
 * Adds the distance this object moves between frames to the static DistanceTravelled, which Awake
 * zeroes. lastPosition is updated every frame, so movement while StartDistCalc is false is never
 * counted later.
 */
using UnityEngine;

public class DistCalc : MonoBehaviour
{
    public static float DistanceTravelled;
    public static bool StartDistCalc;

    private Vector3 lastPosition;

    void Awake()
    {
        DistanceTravelled = 0;
    }

    void Start()
    {
        StartDistCalc = true;
        lastPosition = transform.position;
    }

    void Update()
    {
        if (StartDistCalc)
        {
            DistanceTravelled += Vector3.Distance(transform.position, lastPosition);
        }
        lastPosition = transform.position;
    }
}
