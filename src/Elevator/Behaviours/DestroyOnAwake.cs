/*
 * Removes its GameObject immediately on Awake, then logs a message.
 */
using UnityEngine;

namespace Elevator.Behaviours
{
	public class DestroyOnAwake : MonoBehaviour
	{
		private void Awake() {
			DestroyImmediate(gameObject);
			Debug.Log("Destroyed");
		}
	}
}
