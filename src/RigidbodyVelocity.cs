/*
 * Holds a Rigidbody's linear and angular velocity read once at construction; later changes to the
 * body are not tracked.
 */
using UnityEngine;

public class RigidbodyVelocity
{
	public Vector3 velocity;
	public Vector3 angularVeloccity;

	public RigidbodyVelocity (Rigidbody rigidbody)
	{
		velocity = rigidbody.velocity;
		angularVeloccity = rigidbody.angularVelocity;
		
	}
}
