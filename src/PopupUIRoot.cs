/*
 * Runs the battle's popup layer. Start finds and hides the how-to, result, game-over and pause
 * panels and looks up the Pausable components on Root and SlotReel; button handlers then toggle
 * those panels and pause flags. Game over shows a banner, then after 3.5 s the result popup with
 * the mission count, a new-record check, saving of the result, a screenshot capture and an
 * analytics event. Most handlers ignore input while more than one finger touches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupUIRoot : MonoBehaviour
{
		static PopupUIRoot instance;
		private GameObject Pausing;
		private GameObject Confirm;
		private Pausable pauseBattle;
		private Pausable pauseSlot;
		private GameObject MIssionNumPosition;
		private GameObject MIssionNumPositionPause;
		private GameObject HowtoPlayPopup;
		private GameObject newRec;

		/// <summary>
		/// Found in the scene on first access and cached; if none exists it logs and returns null.
		/// </summary>
		public static PopupUIRoot Instance {
				get {
						if (null == instance) {
								instance = (PopupUIRoot)FindObjectOfType (typeof(PopupUIRoot));
								if (null == instance) {
										Debug.Log (" PopupUIRoot Instance Error ");
								}
						}
						return PopupUIRoot.instance;
				}
		}

		void Awake ()
		{				
				// A root that finds more than one PopupRoot-tagged object at Awake destroys its
				// own GameObject.
				GameObject[] objs = GameObject.FindGameObjectsWithTag ("PopupRoot");	
				if (1 < objs.Length) {
						Destroy (this.gameObject);
				}		
		}

		public GameObject ResultPopup { get; private set; }

		public UISprite ResultTips { get; private set; }

		public UISprite ResultScoreLabel { get; private set; }

		public GameObject GameOver { get; private set; }

		public GameObject PausePopup { get; private set; }
		
		public void OpenHowto(){
			// Ignores the press while two or more touches are down; the other button handlers use
			// the same guard.
			if (Input.touchCount>1)return;
			StartCoroutine(iOpening(0.5f));
		}
		
		IEnumerator iOpening(float seconds){			
			HowtoPlayPopup.SetActive(true);
			AudioManager.Instance.ButtonSE();
			// Scale is set back to full before ScaleFrom, which animates y from 0.1 to the current
			// value of 1 over seconds.
			HowtoPlayPopup.transform.localScale = new Vector3(1f, 0.0001f, 1f);
			HowtoPlayPopup.SetActive(true);			
			HowtoPlayPopup.transform.localScale = Vector3.one;
			iTween.ScaleFrom(HowtoPlayPopup, iTween.Hash("y", 0.1f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));			
			yield return new WaitForSeconds(seconds*0.5f);	
		}
		
		public void CloseHowto(){
			if (Input.touchCount>1)return;
			StartCoroutine(iClosing(0.5f));
		}
		
		IEnumerator iClosing(float seconds){
			
			AudioManager.Instance.ButtonSE();
			// Collapses y to almost zero; the popup is deactivated halfway through, at seconds *
			// 0.5.
			iTween.ScaleTo(HowtoPlayPopup, iTween.Hash("y", 0.0001f, "time", seconds, "easetype", iTween.EaseType.easeOutExpo));			
			yield return new WaitForSeconds(seconds*0.5f);
			HowtoPlayPopup.SetActive(false);
		}
		
		void Start ()
		{
			// GameObject.Find sees only active objects, so HowtoPlayPopup must be active in the
			// scene when Start runs; it is hidden right after.
			HowtoPlayPopup = GameObject.Find("HowtoPlayPopup");
			HowtoPlayPopup.SetActive(false);

				ResultPopup = GameObjectExtension.FindDeep (gameObject, "ResultPopup");
				ResultTips = GameObjectExtension.FindDeep (gameObject, "tipsText").GetComponent<UISprite> ();
				// The int overload of Random.Range excludes the max, so this picks tips_01 through
				// tips_08.
				int rand = Random.Range (1, 9);
				ResultTips.spriteName = "tips_0" + rand;
				ResultScoreLabel = GameObjectExtension.FindDeep (gameObject, "ScoreLabel").GetComponent<UISprite> ();
				ResultPopup.SetActive (false);

				GameOver = GameObjectExtension.FindDeep (gameObject, "GameOver");
				GameOver.SetActive (false);

				PausePopup = GameObjectExtension.FindDeep (gameObject, "PausePopup");
				PausePopup.SetActive (false);				

				Pausing = GameObjectExtension.FindDeep (PausePopup, "Pausing");
				Pausing.SetActive (false);
				Confirm = GameObjectExtension.FindDeep (PausePopup, "Confirm");
				Confirm.SetActive (false);
				// Root is optional, so pauseBattle may stay null and is checked wherever used;
				// SlotReel is required.
				if (GameObject.Find ("Root") != null) {
						pauseBattle = GameObject.Find ("Root").GetComponent<Pausable> ();
				}
				pauseSlot = GameObject.Find ("SlotReel").GetComponent<Pausable> ();

				MIssionNumPosition = GameObjectExtension.FindDeep (gameObject, "MIssionNumPosition");
				MIssionNumPositionPause = GameObjectExtension.FindDeep (gameObject, "MIssionNumPositionPause");

				// Both tutorial panel instances must already exist when Start runs.
				TutorialUIPanel.Instance.SetActiveView(false);
				TutorialTextPanel.Instance.SetActiveView(false);	
						
		}	

		public void TutorialStart() {
			TutorialUIPanel.Instance.TutorialBattleCoroutine ();
		}
	
		public void ChangeScoreLabel (BattleController con)
		{
				// saveDatas[0] is the best stored mission count, since the list is saved highest
				// first, so a higher count is a new record. This must run before SetResultData
				// stores the new count, which is the order gameoverndResultPopup uses.
				int[] saveDatas = ResultData.Instance.GetResultData ();
		if (saveDatas[0] < con.MissionCount) 
		{
						ResultScoreLabel.spriteName = "ico_bg_newrecoad2";
			StartCoroutine(playNewRecord());
		}
		else {
				newRec = GameObjectExtension.FindDeep(gameObject,"NewRecordEffect");
			newRec.SetActive(false);
		}
		}
		
		/// <summary>
		/// Replays the record particle effect four times, half a second apart.
		/// </summary>
		IEnumerator playNewRecord(){
				newRec = GameObjectExtension.FindDeep(gameObject,"NewRecordEffect");
		newRec.SetActive(true);
		newRec.GetComponent<ParticleSystem>().Play ();
		yield return new WaitForSeconds(0.5f);
				newRec.GetComponent<ParticleSystem>().Play ();
				yield return new WaitForSeconds(0.5f);
				newRec.GetComponent<ParticleSystem>().Play ();
				yield return new WaitForSeconds(0.5f);
				newRec.GetComponent<ParticleSystem>().Play ();
				yield return new WaitForSeconds(0.5f);
				
				}

		public void HiddenResult ()
		{
				AudioManager.Instance.ButtonSE ();
				ResultPopup.SetActive (false);
		}

		IEnumerator gameoverndResultPopup (BattleController con)
		{
				GameOver.SetActive (true);
				// The game-over banner shows for 3.5 s before the result popup replaces it.
				yield return new WaitForSeconds (3.5f);
				ResultPopup.SetActive (true);
				MissionNum.Instance.MakeNumCounter (con.MissionCount, MIssionNumPosition);
				ChangeScoreLabel (con);
				ResultData.Instance.SetResultData (con.MissionCount, (int)con.PlayerDistance);			

				yield return new WaitForSeconds (0.5f);			
				// The capture runs half a second after the result popup and counter appear.
				SocialConnectorButtonListener.Instance.CaptureImage ();

				callFlurryGameOver (con);
		}
		
		/// <summary>
		/// Rounds the mission count down to a multiple of ten for the event name: 37 becomes 3.7,
		/// floors to 3 and logs GameOver_30's.
		/// </summary>
		private void callFlurryGameOver(BattleController con){
			float countNum = con.MissionCount;
			countNum*=0.1f;
			countNum = Mathf.FloorToInt(countNum);
			int result = (int)countNum*10;
				FlurryManager.logEvent("GameOver_"+result+"'s");
		}

		public void AppearResult (BattleController con)
		{		
				StartCoroutine (gameoverndResultPopup (con));			
		}

		public void Pause (BattleController con)
		{
				if (Input.touchCount>1)return;
				// con may be null; the pause counter is then left as it was.
				if (con != null) MissionNum.Instance.MakeNumCounter (con.MissionCount, MIssionNumPositionPause);

				AudioManager.Instance.ButtonSE ();
				if (pauseBattle != null) pauseBattle.pausing = true;
				pauseSlot.pausing = true;
				PausePopup.SetActive (true);
				Pausing.SetActive (true);
				Confirm.SetActive (false);
		}



		public void ConfirmPopup ()
		{
				if (Input.touchCount>1)return;
				AudioManager.Instance.ButtonSE ();
				StartCoroutine(_ConfirmPopup());
		}

		IEnumerator _ConfirmPopup(){
		// Swaps the panels one frame after the click instead of during it.
		yield return null;
				Pausing.SetActive (false);
				Confirm.SetActive (true);
		}

		public void ConfirmCancel ()
		{
				if (Input.touchCount>1)return;
				AudioManager.Instance.ButtonSE ();
				
				StartCoroutine(_ConfirmCancel());
		}
				
		IEnumerator _ConfirmCancel(){		
				yield return null;
				Confirm.SetActive (false);
				Pausing.SetActive (true);
		}

		public void Retire ()
		{
				if (Input.touchCount>1)return;

				StartCoroutine (_Retire ());
		}

		IEnumerator _Retire ()
		{
				AudioManager.Instance.ButtonSE ();
				yield return new WaitForSeconds (1f);
				// Loads the StandBy scene after a one-second wait.
				Application.LoadLevel ("StandBy");
		}

		public void Resume ()
		{
				if (Input.touchCount>1)return;
				AudioManager.Instance.ButtonSE ();
				if (pauseBattle != null) pauseBattle.pausing = false;
				pauseSlot.pausing = false;
				PausePopup.SetActive (false);
		}
		
		/// <summary>
		/// The slot's pause flag decides the action. When paused it backs out one level: close
		/// how-to, else leave confirm, else resume. Otherwise it opens the pause popup as Pause
		/// does, but without the sound, the counter redraw or the touch guard.
		/// </summary>
		public void BackButtonAction(){
			if(pauseSlot.pausing){
				if(HowtoPlayPopup.activeSelf){
					CloseHowto();	
				}else if(Confirm.activeSelf){
					Confirm.SetActive (false);
					Pausing.SetActive (true);
				}else{
				if (pauseBattle != null) pauseBattle.pausing = false;
				pauseSlot.pausing = false;
				PausePopup.SetActive (false);					
				}
			}else{
			if (pauseBattle != null) pauseBattle.pausing = true;
				pauseSlot.pausing = true;
				PausePopup.SetActive (true);
				Confirm.SetActive (false);
				Pausing.SetActive (true);
			}
		}

}
