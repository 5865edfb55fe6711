/*
 * Starts a stage on a single-touch click, first deleting the saved coin balance so it reads as
 * zero.
 */
using UnityEngine;

public class GoStageByButtonListener : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	public GoStageByButtonListener()
	{
	}
	
	void OnClick(){
		
		if(Input.touchCount > 1) {
			return;
		}
		
		PlayerPrefs.DeleteKey(CommonData.Instance.COIN_KEY);
		CommonData.Instance.GoStage(this);
	}

}
