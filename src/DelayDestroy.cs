using UnityEngine;

public class DelayDestroy : MonoBehaviour
{
	public float delayTime = 2.0f;

	// Use this for initialization
	void Start ()
	{
		// Returns the object to the pool delayTime seconds after Start instead of destroying it.
		// Start runs once per component, so a reactivated object is not scheduled again.
		ObjectPool.instance.ReleaseGameObject (this.gameObject, delayTime);
	}
}
