/*
 * Restarts the attached TweenScale from its beginning every time the object is enabled.
 */
using UnityEngine;

public class PlayTweenOnEnabled : MonoBehaviour {

	void OnEnable () {
        GetComponent<TweenScale>().ResetToBeginning();	
        GetComponent<TweenScale>().Play();
    }	
}
