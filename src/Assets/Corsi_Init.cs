/*
 * Holds the nine Corsi pillar locations and the ten pillar prefabs that the Corsi scene places on
 * them.
 */
using UnityEngine;

public class Corsi_Init : MonoBehaviour
{
    public Transform[] CorsiLocs; //the nine pillar locations, numPad order
    public GameObject Order1;
    public GameObject Order2;
    public GameObject Order3;
    public GameObject Order4;
    public GameObject Order5;
    public GameObject Order6;
    public GameObject Order7;
    public GameObject Order8;
    public GameObject Order9;
    public GameObject Orderx;
}
