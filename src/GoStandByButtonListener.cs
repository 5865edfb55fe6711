/*
 * Goes to standby on click, ignoring clicks made while more than one finger touches the screen.
 */
using UnityEngine;

public class GoStandByButtonListener : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	public GoStandByButtonListener()
	{
	}
	
	void OnClick(){
		if(Input.touchCount > 1) {
			return;
		}
		CommonData.Instance.GoStandBy();
	}
}
