using UnityEngine;

public class AlloDistal : MonoBehaviour
{
    public GameObject[] localLandmarkHolderSmall; //local landmarks per arena size
    public GameObject[] localLandmarkHolderMedium;
    public GameObject[] localLandmarkHolderLarge;
    public GameObject[] landmarkPrefabs; //distal landmarks
    public Transform[] landmarkHolders;
    public Transform[] thumbnailHolders; //landmark thumbnails on the map
}
