/*
 * Builds a share message from the battle's mission count and a fixed block of link lines, and
 * passes both to SocialConnector.Share; a separate method saves a screenshot named image.png.
 */
using UnityEngine;


using System;


public class SocialConnectorButtonListener : MonoBehaviour {

	private static SocialConnectorButtonListener _instance;
	private BattleController con;

	public static SocialConnectorButtonListener Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// The first instance to wake keeps the static slot, and later copies leave it unchanged.
		if( !_instance ){
			_instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		 UIButton button = this.gameObject.GetComponent<UIButton>();
		//EventDelegate.Add(button.onClick, new EventDelegate.Callback(OnClick));
		if (GameObject.Find("Root") != null) {
			// con stays null when no Root object exists, and OnClick then shares an empty message.
			con = GameObject.Find("Root").GetComponent<BattleController> ();
		}
	}

	string imagePath
	{
		get { return Application.persistentDataPath + "/image.png"; }
	}

	public void CaptureImage() {

		Application.CaptureScreenshot("image.png");
	}
	private void OnClick()
        {
		// Taps made with more than one finger are ignored.
		if (Input.touchCount > 1) {
			return;
		}
		string url = setAppStoreUrl();
		string msg = "";
		if (con != null) {
			msg += "Mission [" + con.MissionCount + "] complete!!";
		}

        SocialConnector.Share( msg, url );
        }

	string setAppStoreUrl ()
	{
		string tag = "#BATSLO" + Environment.NewLine;
		string iTunes = "iOS:https://app.example/ios" + Environment.NewLine;
		string GooglePlay = "And:https://app.example/android" + Environment.NewLine;
		string youtube = "https://video.example/watch?v=sample" + Environment.NewLine;

		string msg = tag + iTunes + GooglePlay + youtube;

		return msg;
	}
}
