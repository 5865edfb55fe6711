using UnityEngine;

public class DelayDestroy : MonoBehaviour
{
	public float delayTime = 2.0f;

	// Use this for initialization
	void OnEnable ()
	{
		// Returns the object to the pool delayTime seconds after each activation instead of
		// destroying it, so a copy taken from the pool again is scheduled again.
		ObjectPool.instance.ReleaseGameObject (this.gameObject, delayTime);
	}
}
