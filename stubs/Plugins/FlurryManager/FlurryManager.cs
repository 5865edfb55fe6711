// Stand-in for the Flurry analytics plug-in: events are logged, nothing is sent.
using UnityEngine;

public class FlurryManager : MonoBehaviour
{
	public static FlurryManager instance;
	public string apiKey_Android;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void OnDestroy () { if (instance == this) instance = null; }

	public static void logEvent (string eventName) { Debug.Log ("Flurry logEvent: " + eventName); }
}
