// Stand-in for Unity's Standard Assets FirstPersonController (not its code), with the project's lockmovement() and freemovement():
// while enabled it walks its transform from the Horizontal / Vertical axes and turns it from "Mouse X" (degrees).
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public float m_WalkSpeed = 5f;
		bool movementLocked;

		void Update()
		{
			transform.rotation = Quaternion.Euler(0, Input.GetAxis("Mouse X"), 0) * transform.rotation;
			if (movementLocked) return;
			var move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
			move.y = 0;
			transform.position = transform.position + move * m_WalkSpeed * Time.deltaTime;
		}

		public void lockmovement() { movementLocked = true; }
		public void freemovement() { movementLocked = false; }
	}
}
