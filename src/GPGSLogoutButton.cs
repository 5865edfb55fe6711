/*
 * Makes this button show a login or logout sprite that follows the Google Play Games sign-in
 * state, and toggles sign-in when clicked.
 */
using UnityEngine;

public class GPGSLogoutButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		loadGPGSAuth ();
	}
	
	private void loadGPGSAuth () {
		// Authenticate sets IsInit, so once it has run, later Starts skip sign-in.
		if (!GPGSManager.Instance.IsInit) {
			GPGSManager.Instance.Authenticate (displayGPGSLogoutButton);
		}
	}
	
	void dispLoginImage()
	{
		GetComponent<UISprite>().spriteName = "btn_top_login";
		GetComponent<UIButton>().normalSprite = "btn_top_login";
	}
	
	void dispLogoutImage()
	{
		GetComponent<UISprite>().spriteName = "btn_top_logout";
		GetComponent<UIButton>().normalSprite = "btn_top_logout";
	}

	
	void displayGPGSLogoutButton()
	{
		// Runs as the Authenticate callback, which fires on success, failure or exception, so the
		// sprite is refreshed after each attempt.
		if (GPGSManager.Instance.Authenticated)
			dispLogoutImage ();
		else
			dispLoginImage ();
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void OnSignOut () {
		GPGSManager.Instance.SignOut ();
		dispLoginImage();
	}
	
	void OnClick(){
		bool authenticating = GPGSManager.Instance.Authenticating;

		// Clicks made during a sign-in attempt are ignored.
		if (authenticating) {
			return;
		}
	
		if (GPGSManager.Instance.Authenticated)
			OnSignOut ();
		else
			GPGSManager.Instance.Authenticate (displayGPGSLogoutButton);
	}
}
