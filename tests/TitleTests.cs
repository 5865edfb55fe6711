/*
 * Drives the Title scene: its music, its fade-in, fetching the cross-promotion list and the
 * buttons that list shows or hides, the start button, the promotion popup, the privacy policy web
 * view, the back key, and the sign-in button with its debug panel. Each test loads Title through
 * Play.Start, whose server and debug arguments change what the scene finds. Results are read from
 * scene objects, PlayerPrefs and Play.Logs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitlePlaysItsBgm ()
	{
		Play.Start ("Title");
		Play.Wait (0.1f);
		Assert.Equal ("bgm_top_00", AudioManager.Instance.bgmSource.clip.name);
		Assert.True (AudioManager.Instance.bgmSource.isPlaying);
	}

	[Fact]
	public void StartFadesInFetchesThePromoListAndShowsItsButton ()
	{
		Play.Start ("Title");
		Play.Wait (0.4f);
		// The overlay's alpha is part-way at 0.4 s and reaches 0 by 1.4 s.
		float a = GUI.lastDrawColor.a;
		Assert.True (a > 0 && a < 1, "overlay half faded: " + a);
		Play.Wait (1f);
		Assert.Equal (0f, GUI.lastDrawColor.a);
		Assert.Contains ("Flurry logEvent: Title", Play.Logs);
		Assert.Equal (new[] { CommonData.CROSSPROMO_TYPE.POITTO, CommonData.CROSSPROMO_TYPE.SAMKIN }, CommonData.Instance.CrossPromoList.ToArray ());
		Assert.True (Play.Find ("UI Root/CrossPromoButton").activeSelf);
		Play.Find ("UI Root/PrivacyPolicyButton");
	}

	[Fact]
	public void FailedFetchHidesThePromoButtonAndOtherLanguagesThePrivacyButton ()
	{
		// A fetch that fails leaves the list null and removes the promotion button; English as the
		// system language removes the privacy button.
		Play.Start ("Title", server: "http://127.0.0.1:" + Play.Server.Port + "/missing");
		Application.systemLanguage = SystemLanguage.English;
		Play.Wait (1f);
		Assert.Null (CommonData.Instance.CrossPromoList);
		Assert.Null (GameObject.Find ("UI Root/CrossPromoButton"));
		Assert.Null (GameObject.Find ("UI Root/PrivacyPolicyButton"));
	}

	[Fact]
	public void PromoListRules ()
	{
		Play.Start ("Title");
		var data = CommonData.Instance;
		// Ids with no type map to NON: 9 here, and 0 and 7 in the list below.
		Assert.Equal (CommonData.CROSSPROMO_TYPE.NON, data.ConvertCrossPromoType (9));
		data.SetCrossPromoList ("3,0,7");
		Assert.Equal (new[] { CommonData.CROSSPROMO_TYPE.CROSAMA, CommonData.CROSSPROMO_TYPE.NON, CommonData.CROSSPROMO_TYPE.NON }, data.CrossPromoList.ToArray ());
		Assert.Equal (CommonData.CROSSPROMO_TYPE.CROSAMA, data.CrossPromoTypeValue);
		// An empty string fails to parse as a number and throws FormatException.
		Assert.Throws<FormatException> (() => data.SetCrossPromoList (""));
	}

	[Fact]
	public void StartButtonLoadsStandByOnceAndIgnoresTwoFingers ()
	{
		Play.Start ("Title");
		Play.Wait (1f);
		// A press with two touches loads nothing.
		Input.touchCount = 2;
		Play.Click ("UI Root/StartButton");
		Play.Wait (1f);
		Assert.Equal ("Title", Application.loadedLevelName);
		Input.touchCount = 1;
		Play.Click ("UI Root/StartButton");
		Play.Wait (0.3f);
		// A second press during the fade adds no iTween, so the load starts only once.
		var fades = CommonData.Instance.GetComponents<iTween> ().Length;
		Play.Click ("UI Root/StartButton");
		Assert.Equal (fades, CommonData.Instance.GetComponents<iTween> ().Length);
		Play.Wait (1f);
		Assert.Equal ("StandBy", Application.loadedLevelName);
	}

	[Fact]
	public void CrossPromoPopupAddsBannersOnceAndOpensTheirPages ()
	{
		Play.Start ("Title");
		Play.Wait (1f);
		var title = Play.Find ("UI Root").GetComponent<TitleUIRoot> ();
		// Opening twice still adds the banners once: two sprites.
		title.OpenCrossPromo ();
		title.OpenCrossPromo ();
		Play.Wait (0.6f);
		var banners = Play.Find ("UI Root/CrossPromoAppList/Grid").GetComponentsInChildren<UISprite> ();
		Assert.Equal (new[] { "bnr_poitto.jpg", "bnr_samukin.jpg" }, banners.Select (s => s.spriteName));
		// Tapping the second banner logs its event and opens its URL.
		Engine.Step (() => UICamera.Click (banners [1].gameObject, Vector2.zero));
		Assert.Contains ("Flurry logEvent: OnSubmitCrossPromoSamkin_AND", Play.Logs);
		Assert.Contains ("Application.OpenURL: " + CommonData.Instance.SUMKIN_URL_AND, Play.Logs);
		title.CloseCrossPromo ();
		Play.Wait (0.3f);
		Assert.False (Play.Find ("UI Root").transform.Find ("CrossPromoAppList").gameObject.activeSelf);
		Play.Click ("UI Root/CrossPromoBanner");
		Assert.Equal ("Application.OpenURL: " + CommonData.Instance.POITTO_URL_AND, Play.Logs.Last ());
	}

	[Fact]
	public void PrivacyPolicyOpensTheWebViewOrShowsTheNetworkError ()
	{
		Play.Start ("Title");
		Play.Wait (1f);
		// The web view appears between 0.1 s and 0.3 s after the press, and closing the popup
		// removes it.
		Play.Click ("UI Root/PrivacyPolicyButton");
		Play.Wait (0.1f);
		Assert.Null (GameObject.Find ("WebViewObject"));
		Play.Wait (0.2f);
		var view = Play.Find ("WebViewObject").GetComponent<WebViewObject> ();
		Assert.Equal (CommonData.Instance.PRIVACYPOLICY_URL, view.url);
		Assert.Equal (new[] { 172, 288, 172, 288 }, view.margins);
		Play.Click ("UI Root/PrivacyPolicyPopup/CloseButton");
		Play.Wait (0.3f);
		Assert.Null (GameObject.Find ("WebViewObject"));
		Assert.Null (GameObject.Find ("UI Root/PrivacyPolicyPopup"));

		// With no network, no web view is made and the popup shows its error sprite.
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Click ("UI Root/PrivacyPolicyButton");
		Play.Wait (0.3f);
		Assert.Null (GameObject.Find ("WebViewObject"));
		Assert.True (Play.Find ("UI Root/PrivacyPolicyPopup/NetworkError").GetComponent<UISprite> ().enabled);
	}

	[Fact]
	public void BackKeyClosesAPopupElseTogglesTheQuitDialog ()
	{
		Play.Start ("Title");
		Play.Wait (1f);
		Play.Click ("UI Root/CrossPromoButton");
		Play.Wait (0.6f);
		// The first key closes the open popup; after that each key toggles the quit dialog between
		// (0, 0, 0) and (-1300, 0, 0).
		Play.Key ();
		Play.Wait (0.3f);
		Assert.Null (GameObject.Find ("UI Root/CrossPromoAppList"));
		var quit = Play.Find ("UI Root/GameQuit").transform;
		Play.Key ();
		Assert.Equal (Vector3.zero, quit.localPosition);
		Play.Key ();
		Assert.Equal (new Vector3 (-1300, 0, 0), quit.localPosition);
		Play.Key ();
		// No hides the dialog without quitting; Yes requests the quit.
		Play.Click ("UI Root/GameQuit/NoButton");
		Assert.Equal (new Vector3 (-1300, 0, 0), quit.localPosition);
		Assert.False (Application.quitRequested);
		Play.Click ("UI Root/GameQuit/YesButton");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void LoginButtonSignsInAndOutAndTheDebugPanelWorks ()
	{
		// IsInit is cleared before the scene loads.
		GPGSManager.Instance.IsInit = false;
		Play.Start ("Title", debug: true);
		Play.Wait (0.1f);
		var sprite = Play.Find ("UI Root/LoginButton").GetComponent<UISprite> ();
		// The logout sprite shows while signed in; the click signs out and shows login.
		Assert.Equal ("btn_top_logout", sprite.spriteName);
		Play.Click ("UI Root/LoginButton");
		Assert.Equal ("btn_top_login", sprite.spriteName);
		Assert.False (GPGSManager.Instance.Authenticated);
		GUI.Press ("1");
		Play.Wait (0.1f);
		// While signed out, the debug panel's achievement press reports nothing.
		Assert.DoesNotContain (Play.Logs, l => l.Contains ("YOUR_ACHIEVEMENT_ID_1"));
		Play.Click ("UI Root/LoginButton");
		Assert.Equal ("btn_top_logout", sprite.spriteName);
		GUI.Press ("Sign Out");
		Play.Wait (0.1f);
		Assert.False (GPGSManager.Instance.Authenticated);
		GUI.Press ("Authenticate");
		Play.Wait (0.1f);
		GUI.Press ("4");
		Play.Wait (0.1f);
		// Once authenticated, achievement 4 is reported at 100.
		Assert.Contains ("PlayGamesPlatform.ReportProgress: YOUR_ACHIEVEMENT_ID_4 100", Play.Logs);
		GUI.Press ("Show Achievements");
		Play.Wait (0.1f);
		Assert.Contains ("PlayGamesPlatform.ShowAchievementsUI", Play.Logs);
	}
}
