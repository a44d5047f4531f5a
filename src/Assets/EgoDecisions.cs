/*
 * Holds the five corridor piece prefabs that the decision-point scene assigns.
 */
using UnityEngine;

public class EgoDecisions : MonoBehaviour
{
    public GameObject startPrefab;
    public GameObject straightPrefab;
    public GameObject junctionPrefab;
    public GameObject deadEndPrefab;
    public GameObject finishPrefab;
}
