/*
 * Buffers the latest collision or trigger collider and raises OnCollision with it in the next
 * Update, so listeners run once per frame with only the last collider seen.
 */
using UnityEngine;
using System;

public class PlayerCollisionReporter : MonoBehaviour
{
    public event Action<Collider> OnCollision;

    Collider reportCollider;

	void Update()
	{
		if (reportCollider != null)
		{
			if (OnCollision != null)
			{
				OnCollision(reportCollider);
			}

			reportCollider = null;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		reportCollider = collision.collider;
	}

	void OnTriggerEnter(Collider collider)
	{
		reportCollider = collider;
	}

	void OnTriggerStay(Collider collider)
	{
		reportCollider = collider;
	}
}
