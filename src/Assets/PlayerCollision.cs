/*
 * Logs a message when the spawned first-person controller collides with this object.
 */
using UnityEngine;
 
 public class PlayerCollision: MonoBehaviour
 {
     void OnCollisionEnter(Collision col)
     {
         if (col.gameObject.name == "FPSController(Clone)")
         {
            Debug.Log("bumper1hit");
         }
     }
 }
