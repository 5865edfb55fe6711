/*
 * Checks how a battle ends or halts: the game-over and result popups and their timing, the top
 * three mission records kept in PlayerPrefs, pausing of the Pausable components on /Root and
 * /SlotReel, the order in which the back key closes popups, sharing, retry, and the Flurry
 * game-over event counted in tens. Most tests begin with Start, which starts a battle and waits
 * past its opening, and finish one with Lose, which sets the mission and leaves the player at 1 HP
 * so the next enemy hit kills. Timings are checked just before and just after each change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = BattleController.BattleState;

public class BattleEndTests
{
	/// <summary>
	/// Searches under /PopupUIRoot with Transform.Find, which reaches inactive children, so a popup
	/// can be checked while hidden as well as while shown.
	/// </summary>
	static GameObject Popup (string path) { return GameObject.Find ("/PopupUIRoot").transform.Find (path).gameObject; }
	static bool Paused (string root) { return GameObject.Find (root).GetComponent<Pausable> ().pausing; }
	/// <summary>
	/// The three best missions as a comma-separated string, best first, with 0 in empty places, as
	/// the asserts show: losing at 12 and then at 20 gives 12,0,0 and then 20,12,0.
	/// </summary>
	static string Records { get { return PlayerPrefs.GetString ("MISSION"); } }

	/// <summary>A new battle (random seed 1, tutorial cleared), playing.</summary>
	static BattleController Start ()
	{
		Play.StartBattle ();
		// 3.05 seconds takes the battle past its opening; in the battle tests it is Playing by
		// 3.1.
		Play.Wait (3.05f);
		return Play.Battle;
	}

	/// <summary>Ends the battle playing at that mission: the player left at 1 HP, the next hit kills.</summary>
	static BattleController Lose (int mission, bool toResult = true)
	{
		var b = Play.Battle;
		// Waits for Playing before setting the mission and HP, then for End, which comes when an
		// enemy lands the next hit.
		Play.Until (() => b.NowState == State.Playing, 4);
		b.MissionCount = mission;
		b.player.GetComponent<CharacterStatusManager> ().HP = 1;
		Play.Until (() => b.NowState == State.End, 15);
		// In the game-over test the result popup appears between 4.9 and 5.1 seconds after End, so
		// 5.1 reaches it.
		if (toResult) Play.Wait (5.1f);
		return b;
	}

	[Fact]
	public void GameOverShowsTheResultThenCapturesTheScreenAndLogsTheTens ()
	{
		Start ();
		var b = Lose (12, false);
		// One step lets the player's dead animation start.
		Engine.Step ();
		Assert.True (b.player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("dead"));
		// The game-over popup appears between 1.4 and 1.6 seconds after the death, and the result
		// popup between 4.9 and 5.1.
		Play.Wait (1.4f);
		Assert.False (Popup ("GameOver").activeSelf);
		Play.Wait (0.2f);
		Assert.True (Popup ("GameOver").activeSelf);
		Play.Wait (3.3f);
		Assert.False (Popup ("ResultPopup").activeSelf);
		Play.Wait (0.2f);
		// Mission 12 is drawn as one score sprite per digit.
		Assert.Equal ("score_1 score_2", Play.Sprites ("PopupUIRoot/ResultPopup/MIssionNumPosition"));
		Assert.Matches ("^tips_0[1-8]$", Play.Sprites ("PopupUIRoot/ResultPopup/tipsText"));
		// The new-record label and effect show because 12 tops an empty record list.
		Assert.Equal ("ico_bg_newrecoad2", Play.Sprites ("PopupUIRoot/ResultPopup/ScoreLabel"));
		Assert.True (Play.Find ("PopupUIRoot/ResultPopup/NewRecordEffect").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Equal ("12,0,0", Records);
		// The distance run is stored as a whole number under DISTANCE.
		Assert.Equal ((int)b.PlayerDistance, PlayerPrefs.GetInt ("DISTANCE"));
		var image = Path.Combine (Application.persistentDataPath, "image.png");
		// The screen capture is not yet in the data folder when the result popup shows, and is
		// there half a second later.
		Assert.False (File.Exists (image));
		Play.Wait (0.5f);
		Assert.True (File.Exists (image));
		// 12 rounded down to its ten gives the 10's event.
		Assert.Equal ("Flurry logEvent: GameOver_10's", Play.Logs.Last ());
	}

	[Fact]
	public void RecordsKeepTheTopThreeAcrossBattlesAndARestart ()
	{
		Start ();
		// Each loss is merged into the sorted top three: 15 slips between 20 and 12, 17 pushes 12
		// out, and 10, below all three, changes nothing.
		foreach (var c in new[] { Tuple.Create (12, "12,0,0"), Tuple.Create (20, "20,12,0"), Tuple.Create (15, "20,15,12"), Tuple.Create (17, "20,17,15"), Tuple.Create (10, "20,17,15") }) {
			// The first battle is already running from Start; each later one reloads the scene and
			// waits out its opening.
			if (c.Item1 != 12) {
				Application.LoadLevel ("SlotBattle");
				Play.Wait (3.1f);
			}
			Lose (c.Item1);
			Assert.Equal (c.Item2, Records);
		}
		Assert.Equal ("ico_bg_score", Play.Sprites ("PopupUIRoot/ResultPopup/ScoreLabel")); // 10 beats no best
		Assert.False (Popup ("ResultPopup/NewRecordEffect").activeSelf);
		// After the engine reset only the data folder is carried over, so the records read back
		// through ResultData must come from what was saved there.
		var saved = Application.persistentDataPath;
		Engine.Reset (); // the host restarts on the same folder
		Application.persistentDataPath = saved;
		Program.RegisterAll ();
		Application.LoadLevel ("SlotBattle");
		Assert.Equal (new[] { 20, 17, 15 }, ResultData.Instance.GetResultData ());
	}

	[Fact]
	public void PauseHoldsBattleAndSlotUntilResumedAndRetireConfirmsThenGoesToStandBy ()
	{
		var b = Start ();
		// While the slot is stopping on a match the pause button does nothing; once StoppingShift
		// is cleared the second click pauses.
		SlotMachine.Instance.StoppingShift = SlotMachine.Instance.FINDMATCH; // the slot is stopping on a match
		Play.Click ("BattleUIRoot/UpperUI/PauseButton");
		Assert.False (Popup ("PausePopup").activeSelf);
		SlotMachine.Instance.StoppingShift = 0;
		Play.Click ("BattleUIRoot/UpperUI/PauseButton");
		Assert.True (Paused ("/Root") && Paused ("/SlotReel"));
		// A fresh battle is at mission 1, shown as a single score sprite.
		Assert.Equal ("score_" + b.MissionCount, Play.Sprites ("PopupUIRoot/PausePopup/Pausing/MIssionNumPositionPause"));
		var player = b.player.transform.position;
		var enemy = GameObject.Find ("enemy1").transform.position;
		// A second of pause leaves the player and the first enemy where they were; half a second
		// after resuming, the player has moved.
		Play.Wait (1);
		Assert.Equal (player, b.player.transform.position);
		Assert.Equal (enemy, GameObject.Find ("enemy1").transform.position);
		Play.Click ("PopupUIRoot/PausePopup/Pausing/ResumeButton");
		Assert.False (Popup ("PausePopup").activeSelf || Paused ("/Root") || Paused ("/SlotReel"));
		Play.Wait (0.5f);
		Assert.NotEqual (player, b.player.transform.position);

		Play.Click ("BattleUIRoot/UpperUI/PauseButton");
		// Retire hides the Pausing panel for Confirm; No closes Confirm, and Retire then Yes
		// leaves the battle, still SlotBattle at 0.9 seconds and StandBy by 1.1.
		Play.Click ("PopupUIRoot/PausePopup/Pausing/RetireButton");
		Engine.Step ();
		Assert.False (Popup ("PausePopup/Pausing").activeSelf);
		Play.Click ("PopupUIRoot/PausePopup/Confirm/NoButton");
		Engine.Step ();
		Assert.False (Popup ("PausePopup/Confirm").activeSelf);
		Play.Click ("PopupUIRoot/PausePopup/Pausing/RetireButton");
		Engine.Step ();
		Play.Click ("PopupUIRoot/PausePopup/Confirm/YesButton");
		Play.Wait (0.9f);
		Assert.Equal ("SlotBattle", Application.loadedLevelName);
		Play.Wait (0.2f);
		Assert.Equal ("StandBy", Application.loadedLevelName);
	}

	[Fact]
	public void HowtoOpensScaledUpAndItsCloseButtonHidesItAfterHalfTheCloseTime ()
	{
		Start ();
		Play.Click ("BattleUIRoot/UpperUI/PauseButton");
		Play.Click ("PopupUIRoot/PausePopup/Pausing/HowtoButton");
		var howto = Play.Find ("PopupUIRoot/HowtoPlayPopup").transform;
		// The popup opens at a tenth of its height, to two decimal places, and is at full scale by
		// half a second.
		Assert.Equal (0.1f, howto.localScale.y, 2);
		Play.Wait (0.5f);
		Assert.Equal (Vector3.one, howto.localScale);
		// After Close the popup is still active at 0.2 seconds and gone by 0.3, with the Pausing
		// panel left open under it.
		Play.Click ("PopupUIRoot/HowtoPlayPopup/CloseButton");
		Play.Wait (0.2f);
		Assert.True (howto.gameObject.activeSelf);
		Play.Wait (0.1f);
		Assert.False (howto.gameObject.activeSelf);
		Assert.True (Popup ("PausePopup/Pausing").activeSelf);
	}

	[Fact]
	public void BackKeyPausesThenClosesHowtoThenConfirmThenThePause ()
	{
		Start ();
		// On a playing battle the back key pauses it, as the pause button does.
		Play.Key ();
		Assert.True (Popup ("PausePopup/Pausing").activeSelf && Paused ("/Root") && Paused ("/SlotReel"));
		Play.Click ("PopupUIRoot/PausePopup/Pausing/HowtoButton");
		// Howto and Retire are both opened so the back key has three layers to close: Howto first,
		// then Confirm back to Pausing, then the pause itself.
		Play.Click ("PopupUIRoot/PausePopup/Pausing/RetireButton");
		Play.Wait (0.5f);
		Assert.True (Popup ("HowtoPlayPopup").activeSelf && Popup ("PausePopup/Confirm").activeSelf);
		Play.Key ();
		// Howto takes between 0.2 and 0.3 seconds to close, as with its close button, so it is
		// checked after 0.3.
		Play.Wait (0.3f);
		Assert.False (Popup ("HowtoPlayPopup").activeSelf);
		Assert.True (Popup ("PausePopup/Confirm").activeSelf);
		Play.Key ();
		Assert.True (Popup ("PausePopup/Pausing").activeSelf && !Popup ("PausePopup/Confirm").activeSelf);
		Play.Key ();
		Assert.False (Popup ("PausePopup").activeSelf || Paused ("/Root") || Paused ("/SlotReel"));
	}

	[Fact]
	public void ShareSendsTheMissionAndTheLinksOnceAndIgnoresTwoFingers ()
	{
		Start ();
		Lose (12);
		// The click made while two fingers touch is ignored, so only the one-finger click is
		// logged.
		Input.touchCount = 2;
		Play.Click ("PopupUIRoot/ResultPopup/ShareButton");
		Input.touchCount = 1;
		Play.Click ("PopupUIRoot/ResultPopup/ShareButton");
		var n = Environment.NewLine;
		// Exactly one share is logged, with the mission, the tag and each link line ending in the
		// platform's newline.
		Assert.Equal (new[] { "SocialConnector.Share: Mission [12] complete!! | #BATSLO" + n + "iOS:https://app.example/ios" + n
			+ "And:https://app.example/android" + n + "https://video.example/watch?v=sample" + n }, Play.Logs.Where (l => l.StartsWith ("SocialConnector")));
	}

	[Fact]
	public void WithoutRootPauseAndTheBackKeyStillHoldTheSlot ()
	{
		Play.Start ("StandBy"); // CommonData comes along from StandBy
		Application.LoadLevel ("SlotBattle");
		GameObject.Find ("/Root").SetActive (false); // a battle scene without Root
		Engine.Step ();
		Play.Click ("BattleUIRoot/UpperUI/PauseButton");
		// With Root inactive only the slot reel's pausing is checked; the pause button and the
		// back key both still toggle it.
		Assert.True (Popup ("PausePopup/Pausing").activeSelf && Paused ("/SlotReel"));
		Play.Click ("PopupUIRoot/PausePopup/Pausing/ResumeButton");
		Assert.False (Popup ("PausePopup").activeSelf || Paused ("/SlotReel"));
		Play.Key ();
		Assert.True (Popup ("PausePopup/Pausing").activeSelf && Paused ("/SlotReel"));
		Play.Key ();
		Assert.False (Popup ("PausePopup").activeSelf || Paused ("/SlotReel"));
	}

	[Fact]
	public void WithoutRootShareSendsTheLinks ()
	{
		Play.Start ("SlotBattle");
		GameObject.Find ("/Root").SetActive (false); // a scene without Root
		Engine.Step ();
		PopupUIRoot.Instance.ResultPopup.SetActive (true);
		Play.Click ("PopupUIRoot/ResultPopup/ShareButton");
		// With Root inactive the mission text is empty, leaving two spaces before the bar.
		Assert.StartsWith ("SocialConnector.Share:  | #BATSLO", Play.Logs.Single (l => l.StartsWith ("SocialConnector")));
	}
	[Fact]
	public void AfterTheResultRetryResetsTheCoinsForANewBattleAndStandByLeaves ()
	{
		Start ();
		var first = Lose (12);
		// The lost battle leaves coins counted, and Retry sets them to zero at once, before the
		// fade.
		Assert.NotEqual (0, CommonData.Instance.GetCoin ());
		Play.Click ("PopupUIRoot/ResultPopup/RetryButton");
		Assert.Equal (0, CommonData.Instance.GetCoin ());
		// The old controller tests false once it is destroyed, as a destroyed Unity Object does,
		// which marks the start of the new battle.
		Play.Until (() => !first, 1); // after the fade, a new battle
		Engine.Step ();
		// One step later the new battle stands at mission 1.
		Assert.Equal (1, Play.Battle.MissionCount);
		Lose (3);
		Play.Click ("PopupUIRoot/ResultPopup/StandByButton");
		Play.Until (() => Application.loadedLevelName == "StandBy", 1);
	}

	[Fact]
	public void GameOverEventCountsMissionsInTens ()
	{
		Play.Start ("SlotBattle");
		var b = Play.Battle;
		// The private method is reached by reflection and called directly with each mission count.
		var call = typeof(PopupUIRoot).GetMethod ("callFlurryGameOver", BindingFlags.Instance | BindingFlags.NonPublic);
		// Missions round down to tens: 0 and 9 give 0, and 37 gives 30.
		foreach (var c in new[] { Tuple.Create (0, 0), Tuple.Create (9, 0), Tuple.Create (37, 30) }) {
			b.MissionCount = c.Item1;
			call.Invoke (PopupUIRoot.Instance, new object[] { b });
			Assert.Equal ("Flurry logEvent: GameOver_" + c.Item2 + "'s", Play.Logs.Last ());
		}
	}
}
