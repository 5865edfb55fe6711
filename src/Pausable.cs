/*
 * The pausing setter is the only way in, and setting the same value again does nothing. This makes
 * Pause and Resume alternate, so the saved lists are filled once and emptied once. Only what Pause
 * itself stopped is restored, so a behaviour that was already disabled stays off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While pausing, the behaviours and Rigidbodies under this object stop (widgets stay drawn); on
/// resume they go on with the velocities they had.
/// </summary>
public class Pausable : MonoBehaviour
{
	private bool _pausing;
	private List<Behaviour> pausedBehaviours = new List<Behaviour> ();
	private Dictionary<Rigidbody, RigidbodyVelocity> pausedBodies = new Dictionary<Rigidbody, RigidbodyVelocity> ();

	public bool pausing {
		get { return _pausing; }
		set {
			if (_pausing == value) {
				return;
			}
			_pausing = value;
			if (value) {
				Pause ();
			} else {
				Resume ();
			}
		}
	}

	void Pause ()
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody> ()) {
			// Sleeping bodies are neither recorded nor put to sleep, so Resume does not wake them.
			if (!body.IsSleeping ()) {
				pausedBodies [body] = new RigidbodyVelocity (body);
				body.Sleep ();
			}
		}
		foreach (Behaviour b in GetComponentsInChildren<Behaviour> ()) {
			// Cameras and Lights, which are Behaviours too, stay enabled.
			if (b != this && b.enabled && !(b is UIWidget) && (b is MonoBehaviour || b is Animator)) {
				b.enabled = false;
				pausedBehaviours.Add (b);
			}
		}
	}

	void Resume ()
	{
		foreach (Behaviour b in pausedBehaviours) {
			if (b != null) {
				b.enabled = true;
			}
		}
		pausedBehaviours.Clear ();
		foreach (KeyValuePair<Rigidbody, RigidbodyVelocity> pair in pausedBodies) {
			// A body destroyed during the pause compares equal to null and is skipped.
			if (pair.Key != null) {
				pair.Key.WakeUp ();
				pair.Key.velocity = pair.Value.velocity;
				pair.Key.angularVelocity = pair.Value.angularVeloccity;
			}
		}
		pausedBodies.Clear ();
	}
}
