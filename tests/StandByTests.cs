/*
 * Drives the StandBy scene: the how-to popup opening, paging, its page markers and closing, the
 * back key, the go-to-stage button and the single HowtoRoot. Every test loads the scene and waits
 * one second through Start before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StandByTests
{
	static void Start ()
	{
		Play.Start ("StandBy");
		Play.Wait (1f);
	}

	static bool Active (string path) { return GameObject.Find (path) != null; }

	[Fact]
	public void HowtoPopupOpensOnPageOneAndTurnsPages ()
	{
		Start ();
		Play.Click ("UI Root/HowtoButton");
		// The button sound plays on the audio manager's second AudioSource.
		Assert.Contains ("se_button_00", AudioManager.Instance.GetComponents<AudioSource> ()[1].clip.name);
		var popup = Play.Find ("UI Root/HowtoPlayPopup").transform;
		Play.Wait (0.05f);
		// At 0.05 s the popup is still scaling up; by 0.55 s it is at full size.
		Assert.InRange (popup.localScale.y, 0.1f, 0.99f);
		Assert.True (Active ("UI Root/HowtoPlayPopup/NextButton") && Active ("UI Root/HowtoPlayPopup/Scroll View/Grid/HotoPlayList1"));
		// The first page has no button back.
		Assert.False (Active ("UI Root/HowtoPlayPopup/PreviewButton") || Active ("UI Root/HowtoPlayPopup/Scroll View/Grid/HotoPlayList2"));
		Play.Wait (0.5f);
		Assert.Equal (1f, popup.localScale.y);
		Play.Click ("UI Root/HowtoPlayPopup/NextButton");
		Assert.True (Active ("UI Root/HowtoPlayPopup/PreviewButton") && Active ("UI Root/HowtoPlayPopup/Scroll View/Grid/HotoPlayList2"));
		Play.Click ("UI Root/HowtoPlayPopup/PreviewButton");
		Assert.True (Active ("UI Root/HowtoPlayPopup/NextButton") && Active ("UI Root/HowtoPlayPopup/Scroll View/Grid/HotoPlayList1"));
		Play.Click ("UI Root/HowtoPlayPopup/CloseButton");
		Play.Wait (0.6f);
		Assert.True (popup.localScale.y < 0.01f);
	}

	[Fact]
	public void PageMarkerFollowsTheCentredPage ()
	{
		Start ();
		Play.Click ("UI Root/HowtoButton");
		var view = Play.Find ("UI Root/HowtoPlayPopup/Scroll View");
		var marks = Play.Find ("UI Root/HowtoPlayPopup/HowtoPlayMark").transform;
		System.Func<string> lit = () => string.Concat (System.Linq.Enumerable.Range (1, 4).Select (i => marks.Find ("ActiveMark" + i + "/CircleIconOn").gameObject.activeSelf ? i.ToString () : "-"));
		Assert.Equal ("1---", lit ());
		Engine.Step (() => UICamera.Drag (view, new Vector2 (-1700, 0))); // the swipe settles on the nearest page
		Assert.Equal ("--3-", lit ());
		Assert.Equal (-2160, view.transform.localPosition.x);
		view.GetComponentInChildren<UICenterOnChild> ().CenterOn (marks); // none of the pages: the markers stay
		Assert.Equal ("--3-", lit ());
	}

	[Fact]
	public void BackKeyClosesTheHowtoPopupElseGoesToTitle ()
	{
		Start ();
		Play.Click ("UI Root/HowtoButton");
		Play.Wait (0.6f);
		// The first back key only closes the open popup; with no popup, the next one loads Title.
		Play.Key ();
		Play.Wait (0.6f);
		Assert.False (Active ("UI Root/HowtoPlayPopup"));
		Assert.Equal ("StandBy", Application.loadedLevelName);
		Play.Key ();
		Play.Wait (1f);
		Assert.Equal ("Title", Application.loadedLevelName);
	}

	[Fact]
	public void GoToStageDeletesTheCoinsAndFadesToTheBattle ()
	{
		Start ();
		PlayerPrefs.SetInt (CommonData.Instance.COIN_KEY, 12);
		// A press with two touches is ignored and the coin key stays; with one touch the key is
		// deleted and SlotBattle loads.
		Input.touchCount = 2;
		Play.Click ("UI Root/GoStageButton");
		Assert.True (PlayerPrefs.HasKey (CommonData.Instance.COIN_KEY));
		Input.touchCount = 1;
		Play.Click ("UI Root/GoStageButton");
		Assert.False (PlayerPrefs.HasKey (CommonData.Instance.COIN_KEY));
		Play.Wait (1f);
		Assert.Contains ("SlotBattle", Play.Logs);
	}

	[Fact]
	public void SecondHowtoRootRemovesItself ()
	{
		Start ();
		var first = HowtoRoot.Instance;
		GameObject second = null;
		Engine.Build (() => { second = new GameObject ("HowtoRoot") { tag = "HowtoRoot" }; second.AddComponent<HowtoRoot> (); });
		Play.Wait (0.1f);
		// A second HowtoRoot destroys itself within 0.1 s, and Instance still points to the first.
		Assert.True (second == null);
		Assert.Same (first, HowtoRoot.Instance);
		Assert.True (first != null);
	}
}
