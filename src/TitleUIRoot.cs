/*
 * Runs the title screen's cross-promotion list and privacy policy popup. Start finds both popups
 * and hides them, hides the privacy button unless the language is Japanese, and disables the
 * network error sprite. Opening a popup plays a sound and a vertical scale-in. Halfway through,
 * the privacy popup loads its page into a web view inside the popup if the network is reachable;
 * in every other case the error sprite is enabled. Closing destroys that web view, scales the
 * popup flat and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleUIRoot : MonoBehaviour
{
	private static TitleUIRoot _instance;
	private UICamera uiCamera;

	private GameObject CrossPromoAppList;
	private GameObject PrivacyPolicyPopup;
	private UISprite NetworkError;
	private WebViewObject webViewObject;

	public static TitleUIRoot Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		if( !_instance ){
			_instance = this;
		}

		// Awake expects a child named TitleCamera that carries a UICamera.
		uiCamera = transform.Find("TitleCamera").GetComponent<UICamera>();

	}

	// Use this for initialization
	void Start () {
		CrossPromoAppList = this.gameObject.FindDeep("CrossPromoAppList", true);
		CrossPromoAppList.SetActive(false);

		PrivacyPolicyPopup = this.gameObject.FindDeep("PrivacyPolicyPopup", true);
		PrivacyPolicyPopup.SetActive(false);

		GameObject PrivacyPolicyButton = this.gameObject.FindDeep("PrivacyPolicyButton", true);
		if(Application.systemLanguage != SystemLanguage.Japanese) {
		PrivacyPolicyButton.SetActive(false);
		}

		NetworkError = this.gameObject.FindDeep("NetworkError", true).GetComponent<UISprite>();
		NetworkError.enabled = false;

	}
	
	// Update is called once per frame
	void Update () {
	}

	void createBunnerButton() {

		// Buttons are added only when the grid has no CrossPromoGame(Clone) child yet, so
		// reopening the list does not add them twice.
		if(GameObjectExtension.FindDeep(GameObjectExtension.FindDeep(CrossPromoAppList, "Grid"),"CrossPromoGame(Clone)") == null){
		foreach (CommonData.CROSSPROMO_TYPE value in CommonData.Instance.CrossPromoList)
		{
			// Each list entry is cast to int and converted back through CommonData before its
			// button is made.
			TitleUIRoot.Instance.AddCrossPromoButton(CommonData.Instance.ConvertCrossPromoType((int)value));
		}
		}

	}

	public void OpenCrossPromo()
	{
		if (Input.touchCount > 1) {
			return;
		}
		CrossPromoAppList.SetActive(true);
		StartCoroutine(iOpening(0.5f, CrossPromoAppList));

		createBunnerButton ();

	}

	bool isNetworkEnabled(){

		bool returnBool = false;

		// Only NotReachable returns false; carrier data and local network both count as reachable.
		switch (Application.internetReachability) {
		case NetworkReachability.NotReachable:
			Debug.Log ("ネットワークには到達不可");
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			Debug.Log ("キャリアデータネットワーク経由で到達可能");
			returnBool = true;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			Debug.Log ("Wifiまたはケーブル経由で到達可能");
			returnBool = true;
			break;
		}
		return returnBool;
	}

	public void OpenPrivacyPolicy()
	{
		if (Input.touchCount > 1) {
			return;
		}
		PrivacyPolicyPopup.SetActive(true);
		FlurryManager.logEvent("OpenPrivacyPolicy");
		StartCoroutine(iOpening(0.5f, PrivacyPolicyPopup));
	}
	IEnumerator iOpening(float seconds, GameObject popup) {
		AudioManager.Instance.ButtonSE();
		// The popup is flattened and then reset to full scale, so that ScaleFrom grows it from a y
		// of 0.1 back to 1 over the given seconds.
		popup.transform.localScale = new Vector3(1f, 0.0001f, 1f);
		popup.SetActive(true);
		popup.transform.localScale = Vector3.one;
		iTween.ScaleFrom(popup, iTween.Hash("y", 0.1f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));


		// With the 0.5 second callers, this waits 0.25 seconds before choosing between the web
		// view and the error.
		yield return new WaitForSeconds(seconds * 0.5f);
		if (isNetworkEnabled () && popup.name == "PrivacyPolicyPopup") {
			openURL (CommonData.Instance.PRIVACYPOLICY_URL, popup);
			NetworkError.enabled = false;

		} else {
			NetworkError.enabled = true;

		}
		yield break;


	}

	void openURL(string url, GameObject popup) {

		// WebViewObjectパーツ取得
		// WebViewObjectがなければ作成
		if (GameObject.Find ("WebViewObject") == null) {
			// #1 のお決まりの処理
			webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
		}

		//#2 WebViewObjectの初期化をする
		webViewObject.Init(msg => {
			Debug.Log(msg);
		});

		// A new view is created only when no object named WebViewObject is found; otherwise the
		// field's earlier view is given Init and the URL again.
		webViewObject.LoadURL(url);

		// #4 WebViewObjectのサイズを渡したい大きさに設定する
		int topMargins = (int)(Screen.height * 0.15f);
		// The margins are 15% of the screen height at top and bottom and 16% of the width at each
		// side; on a 1080x1920 screen that gives 288 and 172 pixels, since 172.8 is truncated.
		int bottomMargins = (int)(Screen.height * 0.15f);
		int leftMargins = (int)(Screen.width * 0.16f);
		int rightMargins = (int)(Screen.width * 0.16f);

		webViewObject.SetMargins(leftMargins, topMargins, rightMargins, bottomMargins);
		webViewObject.SetVisibility(true);

		// WebViewObject を popupのGridに挿入する
		GameObject canvas = popup.FindDeep("Grid", true);
		webViewObject.transform.parent = canvas.transform;


	}

	public void CloseCrossPromo()
	{
		StartCoroutine(iClosing(0.5f, CrossPromoAppList));
	}

	public void ClosePrivacyPolicy()
	{
		StartCoroutine(iClosing(0.5f, PrivacyPolicyPopup));
	}

	IEnumerator iClosing(float seconds, GameObject popup) {


		AudioManager.Instance.ButtonSE();
		if (popup.name == "PrivacyPolicyPopup") {
			if (webViewObject != null) {
				// Only the privacy popup gets a web view, and it is destroyed before the scale-out
				// starts.
				Destroy(webViewObject.gameObject);
			}
		}
		iTween.ScaleTo(popup, iTween.Hash("y", 0.0001f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));


		yield return new WaitForSeconds(seconds * 0.5f);
		popup.SetActive(false);
		yield break;

	}

	public void AddCrossPromoButton(CommonData.CROSSPROMO_TYPE type)
	{
		// Each call makes a new button from the Resources prefab, adds it to the grid and then
		// repositions the grid.
		GameObject tmp = (GameObject)GameObject.Instantiate (Resources.Load ("TeamBresources/Prefab/CrossPromoGame"))as GameObject;

		GameObject gridObj = CrossPromoAppList.FindDeep ("Grid", true);

		gridObj.GetComponent<UIGrid> ().AddChild (tmp.transform);
		tmp.transform.localPosition = new Vector3 (0f, 0f, 0f);
		tmp.transform.localScale = new Vector3 (1f, 1f, 1f);
		gridObj.GetComponent<UIGrid> ().enabled = true;
		gridObj.GetComponent<UIGrid> ().Reposition ();

		UIButton button = tmp.GetComponent<UIButton>();

		// Any type other than POITTO or SAMKIN gets a button with no click handler and no banner
		// change.
		if (type == CommonData.CROSSPROMO_TYPE.POITTO) {
			EventDelegate.Add (button.onClick, new EventDelegate.Callback (OnSubmitCrossPromoPoitto));

			UISprite sprite = button.GetComponent<UISprite> ();
			sprite.spriteName = "bnr_poitto.jpg";

		} else if (type == CommonData.CROSSPROMO_TYPE.SAMKIN) {
			EventDelegate.Add (button.onClick, new EventDelegate.Callback (OnSubmitCrossPromoSamkin));

			UISprite sprite = button.GetComponent<UISprite> ();
			sprite.spriteName = "bnr_samukin.jpg";

		}
	}


	private void OnSubmitCrossPromoPoitto()
	{
		FlurryManager.logEvent ("OnSubmitCrossPromoPoitto_AND");
		Application.OpenURL(CommonData.Instance.POITTO_URL_AND);
	}

	private void OnSubmitCrossPromoSamkin()
	{
		FlurryManager.logEvent ("OnSubmitCrossPromoSamkin_AND");
		Application.OpenURL(CommonData.Instance.SUMKIN_URL_AND);
	}

}
