using UnityEngine;

public class HowtoRoot : MonoBehaviour {

	private static HowtoRoot instance;
    public static HowtoRoot Instance {
        get {
            if (null == instance) {
                instance = (HowtoRoot)FindObjectOfType(typeof(HowtoRoot));
                if (null == instance) {
					// Only logs, so callers get null when no HowtoRoot exists.
					Debug.Log (" HowtoRoot Instance Error ");
				}
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Awake () {
		GameObject[] objs = GameObject.FindGameObjectsWithTag("HowtoRoot");
		// Counts this object too, so any copy created after the first, for example by reloading a
		// scene, removes itself.
		if(1 < objs.Length)
		{
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
