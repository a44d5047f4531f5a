using UnityEngine;

/// <summary>
/// Only holds prefab references; nothing is instantiated here.
/// </summary>
public class OriLoadout : MonoBehaviour
{
    public GameObject OristartPrefab; //startpad user
    public GameObject OristraightPrefab; //each individual straight path
    public GameObject OriLeftPrefab; //each individual left cross
    public GameObject OriRightPrefab; // each individual right cross
    public GameObject OrifinishPrefab; //end of the ori maze / pantry for reward
    public GameObject OriMeasurePointPrefab;
}
