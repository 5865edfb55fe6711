/*
 * Acts as a singleton that survives scene loads and serves as the shared entry point for game-wide
 * actions. It forwards coin changes to CoinDelegateAction, stone and item use to SlotMachine panel
 * changes, scene changes to the SceneTransitionController on the same object, pause and result
 * popups to PopupUIRoot, and achievement unlocks to GPGSManager. Awake keeps one tagged copy alive
 * and runs init, which sets the slot dimensions and the coin cost and issues the cross-promotion
 * request. SetCrossPromoList takes a comma-separated list and sets the promo type that the click
 * handler reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonData : MonoBehaviour
{
		/// <summary>
		/// The explicit values match the integers that ConvertCrossPromoType accepts.
		/// </summary>
		public enum CROSSPROMO_TYPE
		{
				NON = 0,
				POITTO = 1,
				SAMKIN = 2,
				CROSAMA = 3,
		}
		
		public enum PANELCHANGE_PATTERN
		{
				DEFAULT,
				SWORD_KAGEBO,
				SHIELD_ORGA,
				STAFF_DOG,
				HEART_SPECIAL
		}

		/// <summary>
		/// EMPTY is -1, so FIRE starts at 0, and the other members count up from there;
		/// ProgressController casts raw attribute ints to this enum.
		/// </summary>
		public enum SKILL_CATEGORY
		{
				EMPTY = -1,
				FIRE,
				WATER,
				WIND,
				ATTK_UP,
				DEF_UP,
				CRITICAL_UP,
				HP_UP,
				SPECIAL
		}
		;

		public enum ENEMY_CATEGORY
		{
				SHADORA,
				KAGEBO,
				OGRE,
				GOBLIN,
				DRAGON,
		}

		public bool isDebug;

		public bool isShiftAdjustment;
		
		[SerializeField]
		public float cellWaitTime;
		
		[SerializeField]
		public float cellTransSpeed;
		
		[SerializeField]
		private int coinNum;
		
		[SerializeField]
		public int coinCost { get; private set; }
		
		public int TotalLine { get; private set; }



		public int TotalCell { get; private set; }



		public int CELL;


		public CROSSPROMO_TYPE CrossPromoTypeValue { get; private set; }

		public string CROSSPROMO_URL = "https://promo-server.example/BunnerCheck.php";

		public readonly string PRIVACYPOLICY_URL = "https://promo-server.example/PrivacyPolicy.php";

		
		public string POITTO_URL_IOS = "https://itunes.apple.com/jp/app/poittohiro/id872812137";
		
		public string SUMKIN_URL_IOS = "https://itunes.apple.com/jp/app/zhan-luannosamuraikingudamu/id674531108?mt=8";
		
		public string CROSAMA_URL_IOS = "https://itunes.apple.com/jp/app/kurosusamana-kurosama-ben/id884971667?mt=8&ls=1";
		




		//パネルチェンジ時に演出をする回数
		public readonly int PANELCHANGE_LIMIT = 10;
		public readonly int PANELCHANGE_SEVEN_LIMIT = 15;

		[SerializeField] public int IntentionalShift;

		public readonly int BingoHorizonLine = 2;//1列目と3列目

		public readonly string COIN_KEY = "Coin";
		
		private BattleController battleController;
		
		private static CommonData instance;

		private Wrapper wrap;

		public string POITTO_URL_AND = "https://play.google.com/store/apps/details?id=jp.co.daldatra.poitto";
		public string SUMKIN_URL_AND = "https://play.google.com/store/apps/details?id=jp.co.daldatra.android.gemini";
		public string CROSAMA_URL_AND = "https://play.google.com/store/apps/details?id=jp.co.daldatra.crosssummoner";
		
		public void PanelChangeFireStone ()
		{
				SlotMachine.Instance.PanelChange (CommonData.PANELCHANGE_PATTERN.SWORD_KAGEBO);
		}
		
		public void PanelChangeWaterStone ()
		{
				SlotMachine.Instance.PanelChange (CommonData.PANELCHANGE_PATTERN.SHIELD_ORGA);
		}
		
		public void PanelChangeWindStone ()
		{
				SlotMachine.Instance.PanelChange (CommonData.PANELCHANGE_PATTERN.STAFF_DOG);
		}
		
		public void PanelChangeRainbowStone ()
		{
				SlotMachine.Instance.PanelChange (CommonData.PANELCHANGE_PATTERN.HEART_SPECIAL);
		}

		public void PanelChangeHPStone ()
		{
				SlotMachine.Instance.PanelChange (CommonData.PANELCHANGE_PATTERN.HEART_SPECIAL);
		}
		
		#region シングルトン

		
		private SceneTransitionController sceneTransitionController;
		
		/// <summary>
		/// The instance is found lazily with FindObjectOfType. If none exists, it only logs and
		/// returns null, so callers then fail on the null.
		/// </summary>
		public static CommonData Instance {
				get {
						if (null == instance) {
								instance = FindObjectOfType (typeof(CommonData)) as CommonData;
								if (null == instance) {
										Debug.Log (" CommonData Instance Error ");
								}    
						}
				return instance;

				}
		}
		
		private void Awake ()
		{
				// The copy that carries the "CommonData" tag counts itself, so a count above 1
				// means an older copy survived a load; the newer one removes its own object.
				GameObject[] sameComponents = GameObject.FindGameObjectsWithTag ("CommonData");
		
				//アプリ起動時の２重起動防止 完全に消すのでコンポーネントを外す必要はない」
				if (1 < sameComponents.Length) {
						Destroy (this.gameObject);
						//このゲームオブジェクトだけが削除される。
			
				} else {
						
						DontDestroyOnLoad (this.gameObject);
				}
						
				// Destroy only takes effect at the end of the frame, so init still runs on a copy
				// that is being removed.
				init ();      
		}
		#endregion

		#region init
		
		/// <summary>
		///  初期化
		/// </summary>
		void init ()
		{
				getCrossPromoType();
				// These give 3 lines of 14 cells, and IntentionalShift starts equal to TotalCell,
				// which is 14.
				TotalLine = 3;
				TotalCell = 14;

				coinNum = 0;
				coinCost = 3;
		
				IntentionalShift = TotalCell;
		
				// The battle controller is only found if /Root exists when init runs; Pause
				// retries the lookup later.
				if (GameObject.Find ("/Root") != null) {
						battleController = GameObject.Find ("/Root").GetComponent<BattleController> ();
				}
		
				sceneTransitionController = GetComponent<SceneTransitionController> ();
		}
		
		void Start ()
		{

				
				// Both saved keys are cleared when this object starts, so the first-skill flag and
				// the coin value in PlayerPrefs don't carry over to the next start.
				PlayerPrefs.DeleteKey (ResultData.Instance.FIRST_SKILL);
				PlayerPrefs.DeleteKey (COIN_KEY);
				//デバッグ用にこの表示がでますよ
				if (isDebug) {
						Debug.Log ("### Debug Mode = ON ###");
						IntentionalShift = TotalCell;
						DebugMode ();
				} else {
						Debug.Log ("### Debug Mode = OFF ###");
				}
		}
		#endregion

		#region Debug
		/// <summary>
		/// デバッグ用の処理を記述
		/// </summary>
		void DebugMode ()
		{
		}
		
		#endregion
		
		
		#region 演出、アニメーションメソッド
		
		/// <summary>
		///  ベット時に　ベット代を引く
		/// </summary>
		/// <returns></returns>
		public int  BetCostCoin ()
		{
				// The balance lives in CoinDelegateAction. A balance of 10 with coinCost 3 returns
				// 7, and the local coinNum is not changed here.
				CoinDelegateAction.Sub(coinCost);
				return CoinDelegateAction.Get ();
		}
		
		/// <summary>
		/// 外から引数の分足す時（コインだけ）
		/// </summary>
		/// <returns>The coin.</returns>
		/// <param name="add">Add.</param>
		public int AddCoin (int add)
		{
				// The local coinNum and CoinDelegateAction both change, but the returned value
				// comes only from CoinDelegateAction.
				coinNum += add;
				CoinDelegateAction.Add(add);
				return CoinDelegateAction.Get ();
		}
		
		public void AddItem(int add){
		// Only ints that match a pattern value (0 to 4) trigger a change. For example, 2 gives
		// SHIELD_ORGA and 7 is ignored.
		if(Enum.IsDefined(typeof(PANELCHANGE_PATTERN),add)){
				SlotMachine.Instance.PanelChange((PANELCHANGE_PATTERN)add);
				}
		}
					
		public int GetCoin ()
		{
				return CoinDelegateAction.Get ();
		}
		
		#endregion
		
		#region シーン遷移メソッド
		
		public void GoStandBy ()
		{
				// While a fade is running, presses are dropped entirely, including the button
				// sound.
				if (!sceneTransitionController.tweenNow) {
						AudioManager.Instance.ButtonSE();
						sceneTransitionController.FadeIn ("StandBy");
				}
		}
		
		public void GoTitle ()
		{
				if (!sceneTransitionController.tweenNow) {
						AudioManager.Instance.ButtonSE();
						sceneTransitionController.FadeIn ("Title");//Title
				}
		}
		
		public void GoStage (UnityEngine.Object obj)
		{
				if (!sceneTransitionController.tweenNow) {
						AudioManager.Instance.ButtonSE();
						sceneTransitionController.FadeIn ("SlotBattle");
				}
		}
		
		#endregion

		#region ポップアップ系のメソッド

		public void Pause ()
		{
				if (SlotMachine.Instance.StoppingShift != SlotMachine.Instance.FINDMATCH) { //リール停止中は押せなくする

						// The controller is looked up again here because init may have run in a
						// scene that had no /Root.
						if (battleController == null && GameObject.Find ("/Root") != null) {
								battleController = GameObject.Find ("/Root").GetComponent<BattleController> ();		
						}

						PopupUIRoot.Instance.Pause(battleController);
				}
		}

		public void AppearResult (BattleController con)
		{
		PopupUIRoot.Instance.AppearResult (con);
		}

		#endregion

		#region クロスプロモーション系

		public List<CROSSPROMO_TYPE> CrossPromoList{ get; private set; }

		/// <summary>
		/// Input "2,0,1" gives [SAMKIN, NON, POITTO] and sets CrossPromoTypeValue to SAMKIN, so
		/// only the first entry decides. A non-numeric entry makes int.Parse throw and leaves the
		/// list partly filled.
		/// </summary>
		public void SetCrossPromoList(string strAppList){
				CrossPromoList = new List<CROSSPROMO_TYPE>();
				string[] arrayAppList = strAppList.Split (',');
				foreach(string listApp in arrayAppList){
						CrossPromoList.Add(ConvertCrossPromoType (int.Parse (listApp)));
				}
				CrossPromoTypeValue = CrossPromoList[0];
		}

		/// <summary>
		/// Any number outside 0 to 3 maps to NON.
		/// </summary>
		public CROSSPROMO_TYPE ConvertCrossPromoType(int type){
				if (type == 0) {
						return CROSSPROMO_TYPE.NON;
				}else if (type == 1) {
						return CROSSPROMO_TYPE.POITTO;
			} else if(type == 2){
						return CROSSPROMO_TYPE.SAMKIN;
			} else if(type == 3){
						return CROSSPROMO_TYPE.CROSAMA;
			}
		return CROSSPROMO_TYPE.NON;
	}

		private void getCrossPromoType ()
		{
				//リストがすでに存在してれば、WEB通信はしない。取得したAPPListで判定できるので
				if (CrossPromoList != null) {
					if (CrossPromoList.Count > 0){
						return;
					}
				}
		wrap = GetComponent<Wrapper> ();
		// The response is not read here; IsDone reports whether the request has finished, through
		// this Wrapper.
		WWW www = wrap.GET (CROSSPROMO_URL);
		}

			public bool IsDone(){
					return wrap.IsDone;
			}
		
		/// <summary>
		/// クロスプロモ-ションのボタンを押したとき
		/// </summary>
		public void OnClickedCrossPromoButton ()
		{
				// NON opens nothing, and this handler only opens the Android store links.
				if (CrossPromoTypeValue == CROSSPROMO_TYPE.POITTO) {
						Application.OpenURL (POITTO_URL_AND);
				} else if (CrossPromoTypeValue == CROSSPROMO_TYPE.SAMKIN) {
						Application.OpenURL (SUMKIN_URL_AND);
				} else if (CrossPromoTypeValue == CROSSPROMO_TYPE.CROSAMA) {
						Application.OpenURL (CROSAMA_URL_AND);
				}
		}
		#endregion

		public void CheckAchievement(int num)
		{
				// The thresholds add up: a num of 60 unlocks the 5, 10, 25 and 50 achievements,
				// and a num below 5 unlocks none. Each call requests again any achievement it has
				// already passed.
				if (num >= 5) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_5");
				}
				if (num >= 10) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_10");
				}
				if (num >= 25) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_25");
				}
				if (num >= 50) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_50");
				}
				if (num >= 100) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_100");
				}
				if (num >= 150) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_150");
				}
				if (num >= 200) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_200");
				}
				if (num >= 300) {
						GPGSManager.Instance.UnlockAchievement ("ACHIEVEMENT_ID_300");
				}
		}
		
		public void ResumeTutorialUI(){

				TutorialUIPanel.Instance.TutorialBattleCoroutine();

		}

		
}
