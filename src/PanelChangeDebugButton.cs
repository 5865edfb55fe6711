/*
 * When clicked, calls the CommonData panel change that matches this object's name;
 * HeartStoneSprite triggers the rainbow change, and any other name does nothing.
 */
using UnityEngine;

public class PanelChangeDebugButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UIButton button = gameObject.GetComponent<UIButton>();
		//EventDelegate.Add(button.onClick, OnClick);
	}
	
	void OnClick() {
		if (gameObject.name == "FireStoneSprite") {
			CommonData.Instance.PanelChangeFireStone();
		} else if (gameObject.name == "WaterStoneSprite") {
			CommonData.Instance.PanelChangeWaterStone();
		} else if (gameObject.name == "WindStoneSprite") {
			CommonData.Instance.PanelChangeWindStone();
		} else if (gameObject.name == "HeartStoneSprite") {
			CommonData.Instance.PanelChangeRainbowStone();
		}
	}
}
