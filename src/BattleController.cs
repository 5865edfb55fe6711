/*
 * Runs one side-scrolling battle as a small state machine: callers request a phase by setting
 * NextState, and Update runs that phase's entry actions once, then repeats the current phase's
 * per-frame work. Entering Start lays out a stage. It splits the stage collider's width into eight
 * segments and spawns 3 or 4 pooled enemies in each, with a boss from BossDataList in the last
 * slot when its mission number matches. It then shows an intro that switches to Playing three
 * seconds later. While Playing, the player's x travel feeds PlayerDistance, which advances
 * MissionCount and can raise BackAttack for EnemyBackAttack. Enemy stats scale with enemyLv,
 * derived from MissionCount, and the End and StageEnd phases hand off through delayed Invoke
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class BattleController : MonoBehaviour {

	public enum BattleState {
		None,
		Start,
		Playing,
		Continue,
		End,
		StageEnd,
	}

	// Use this for initialization
	void Start () {
		// Caches scene objects and components; the named children and UI paths must exist, because
		// Transform.Find returns null and the following .gameObject or GetComponent access would
		// then throw.
		player = GameObject.FindGameObjectWithTag("Player");
		stageContainer = transform.Find("StageContainer").gameObject;
		characterContainer = transform.Find("CharacterContainer").gameObject;
		// Requesting Start makes the first Update run stage setup; setStageRect below runs before
		// that first Update, so stageInit sees valid stage corners.
		NextState = BattleState.Start;
		Camera.main.GetComponent<BattleCameraController>().player = player;
		BattleUiRoot = GameObject.Find("/BattleUIRoot");
		missionStart = BattleUiRoot.transform.Find ("MissionStart").gameObject;
		CurrentMission = BattleUiRoot.transform.Find ("CurrentMission").gameObject;

		battleResourceManager = GetComponent<BattleResourceManager>();
		progressController = BattleUiRoot.transform.Find ("UpperUI/Progress").GetComponent<ProgressController>();

		stageCollider = stageContainer.GetComponent<BoxCollider> ();
		setStageRect ();
	}
	
	/// <summary>
	/// Editor outline of the stage rectangle in red; before Start assigns stageCollider,
	/// setStageRect keeps the serialized StageRect and only rebuilds the corners from it.
	/// </summary>
	void OnDrawGizmos(){
		setStageRect ();
		Gizmos.color = Color.red;
		Gizmos.DrawLine (LowerLeft,UpperLeft);
		Gizmos.DrawLine (UpperLeft,UpperRight);
		Gizmos.DrawLine (UpperRight,LowerRight);
		Gizmos.DrawLine (LowerRight,LowerLeft);
	}


	// Update is called once per frame
	void Update () {
		// First pass, only when no change is pending: in Playing, player HP of exactly 0 requests
		// End, and because the transition block below runs in the same frame, End's entry actions
		// start without a frame of delay.
		if (NextState == BattleState.None) {
			switch (NowState) {
			case BattleState.None:
				break;
			case BattleState.Start:
				break;
			case BattleState.Playing:
				if(player.GetComponent<CharacterStatusManager> ().HP == 0){
					NextState = BattleState.End;
				}
				break;
			case BattleState.End:
				break;
			}//switch
		}//if
		
		// Second pass: entry actions of the requested phase run once, then the request is moved
		// into NowState and cleared.
		if (NextState != BattleState.None) {
			switch (NextState) {
			case BattleState.None:
				break;
			case BattleState.Start:
				// Each stage entry counts as a new mission before stageInit reads MissionCount for
				// boss lookup and enemy level.
				MissionCount++;
				stageInit ();
				Camera.main.GetComponent<BattleCameraController> ().NextState = BattleCameraController.CameraState.Set;
				Camera.main.GetComponent<BattleCameraController>().player = player;
				// Shows the mission banner and schedules the switch to Playing three seconds
				// later; until then NowState stays Start and no per-frame work runs.
				gameStartDirection ();
				progressController.ProgressMaterInit (stageSplitCount);
				UpDateUI ();
				// Points the player at the goal marker that stageInit just placed on the ground,
				// then starts it moving.
				player.GetComponent<CharacterMoveController> ().GoalTarget = stageContainer.transform.Find ("GoalObject").gameObject;
				player.GetComponent<CharacterMoveController> ().NextState = CharacterMoveController.CharacterState.Move;

				

				
				break;
			case BattleState.Playing:
				break;
				//バトル再開
			case BattleState.Continue:
				UpDateUI ();
				
				break;
				//バトル終了
			case BattleState.End:
				UpDateUI ();
				// The result screen opens 1.5 s later through gameEndDirection, which passes this
				// controller to CommonData.
				Invoke("gameEndDirection", 1.5f);

				break;
			case BattleState.StageEnd:
				// Two seconds later StageEndDirection resets the stage and requests Start again,
				// beginning the next stage cycle.
				Invoke("StageEndDirection", 2f);
				Camera.main.GetComponent<BattleCameraController> ().NextState = BattleCameraController.CameraState.Set;
				break;
			}//switch
			NowState = NextState;
			NextState = BattleState.None;
		}//if

		// Third pass: only Playing has per-frame work, refreshing the HP UI, travel distance and
		// mission count in that order, so missionCount uses this frame's distance.
		switch (NowState) {
		case BattleState.None:
			break;
		case BattleState.Start:
			break;
		case BattleState.Playing:
			UpDateUI ();
			updateDistance();
			missionCount ();
			break;
		case BattleState.End:
			break;
		}//switch
	}

	void gameStartDirection(){
		if (missionStart != null) {
			missionStart.SetActive (true);
		}

		Invoke ("startDirectionEnd", 3f);
	}

	/// <summary>
	/// Invoked by name from gameStartDirection; the banner is destroyed here, so on later Start
	/// entries the null checks skip showing it.
	/// </summary>
	void startDirectionEnd(){
		NextState = BattleState.Playing;
		if (missionStart != null) {
			Destroy (missionStart);
		}

		//チュートリアル開始
		PopupUIRoot.Instance.TutorialStart();
	}

	void gameContinueDirection(){
		CommonData.Instance.AppearResult (this);
	}

	void gameEndDirection(){
		CommonData.Instance.AppearResult (this);
	}

	/// <summary>
	/// Returns the player to the start through stageReset, then sets the camera controller to None
	/// and snaps the camera to the player's x and y while keeping the camera's own z.
	/// </summary>
	void StageEndDirection(){
		stageReset ();
		NextState = BattleState.Start;
		Vector3 tmpCameraPos = player.transform.position;
		tmpCameraPos.z = Camera.main.transform.position.z;
		Camera.main.GetComponent<BattleCameraController> ().NextState = BattleCameraController.CameraState.None;
		Camera.main.transform.position = tmpCameraPos;
		Camera.main.transform.LookAt (player.transform);

	}

	/// <summary>
	/// スキルコール
	/// </summary>
	/// <param name="attribute">Attribute.</param>
	/// <param name="count">Count.</param>
	public void CallSkill(int attribute,int count){
		// Forwards attribute and count unchanged to the player's SkillController.
		player.GetComponent<SkillController> ().Skill (attribute, count);
	}

	/// <summary>
	/// Redraws the HP display only when HP differs from the value seen on the previous call; nowhp
	/// starts at 0, so the first call with nonzero HP always redraws.
	/// </summary>
	public void UpDateUI(){
		if (nowhp != player.GetComponent<CharacterStatusManager> ().HP) {
			Transform gaugeTransform = BattleUiRoot.transform.Find ("UpperUI/HP/ClipMask/gauge");
			GameObject heart = BattleUiRoot.transform.Find ("UpperUI/HP/ClipMask/HeartParticle").gameObject;

			float maxHp = player.GetComponent<CharacterStatusManager> ().MAX_HP;
			float hp = player.GetComponent<CharacterStatusManager> ().HP;
			// Example: HP 30 of MAX_HP 60 gives ratio 0.5 and a half-width gauge; negative HP is
			// clamped to 0.
			float ratio = hp / maxHp;
			if (ratio < 0f) {
				ratio = 0f;
			}

			gaugeTransform.localScale = new Vector3 (ratio, 1, 1);

			float movePos;
			// The heart tracks the gauge's scaled end: at ratio 0.5 it tweens to 247 units right
			// of the gauge's local x over 0.4 s.
			movePos = gaugeTransform.transform.localPosition.x + (494f*gaugeTransform.transform.localScale.x);
			iTween.MoveTo (heart, iTween.Hash ("x", movePos, "time", 0.4f, "isLocal", true));

			// Particles play when HP rose since the last redraw and stop when it fell.
			if (nowhp < player.GetComponent<CharacterStatusManager> ().HP) {
				heart.GetComponent<ParticleSystem>().Play();
			} else {
				heart.GetComponent<ParticleSystem>().Stop();
			}


			BattleUiRoot.transform.Find ("UpperUI/HP/HpCount").GetComponent<HpCountController> ().UpdateHpCount (player.GetComponent<CharacterStatusManager> ().HP, player.GetComponent<CharacterStatusManager> ().MAX_HP);
			nowhp = player.GetComponent<CharacterStatusManager> ().HP;
		} else {
			nowhp = player.GetComponent<CharacterStatusManager> ().HP;
		}
	}

	/// <summary>
	/// PlayerDistance is x travel in this stage plus one stage width per finished stage, while
	/// ProgressPercent covers only the current stage; width 80, StageCount 1 and 20 units travelled
	/// give 100 and 25%.
	/// </summary>
	void updateDistance(){


		Vector3 tmpDistance = player.transform.position - playerStartPosition;
		PlayerDistance = tmpDistance.x + StageCount*StageRect.width;

		ProgressPercent = (tmpDistance.x) / StageRect.width * 100;
	}

	//ステージごとの初期化
	void stageInit(){
		
		//地面情報の取得
		RaycastHit groundhit; 
		// Each ray starts at y 10 above one stage edge and reaches 15 units down to find the
		// ground for the start and goal markers.
		Vector3 from = new Vector3(LowerLeft.x,10,0);
		Vector3 from2 = new Vector3 (LowerRight.x ,10,0);
		Vector3 startPosition = stageContainer.transform.Find ("StartObject").position;
		Vector3 endPosition = stageContainer.transform.Find ("GoalObject").position;

		// InitMissionCount is the mission number used for boss lookup; past 128 it wraps, so
		// MissionCount 130 looks up boss data for mission 2, and bossCount is reset to 0.
		int InitMissionCount = MissionCount;
        int BossDataCount = BossDataList.Count;

        enemyLv = 0;
        if (MissionCount > 128)
        {
            bossCount = 0;
            InitMissionCount = MissionCount - ((MissionCount / 128) * 128);
        }
		// If the left ray hits an object tagged Ground, the start marker moves to the stage's left
		// edge at the hit height; otherwise it keeps its current position.
		if(Physics.Raycast(from,Vector3.down,out groundhit,15f) != false ){
			if(groundhit.transform.tag == "Ground"){
				startPosition = new Vector3 (LowerLeft.x,groundhit.point.y,0f);
			}
		}
		stageContainer.transform.Find ("StartObject").position = startPosition;
		
		// Same grounding for the goal marker at the right edge.
		if(Physics.Raycast(from2,Vector3.down,out groundhit,15f) != false ){
			if(groundhit.transform.tag == "Ground"){
				endPosition = new Vector3 (LowerRight.x,groundhit.point.y,0f);
			}
		}
		
		stageContainer.transform.Find ("GoalObject").position = endPosition;


		float StageSize = StageRect.width;
		// Segment width: the stage width divided by stageSplitCount, so a stage 80 wide gives 10.
		float spawnPosition = StageSize / stageSplitCount;
		// Enemy level rises by one per 8 missions from mission 9 on: MissionCount 8 gives 0, 9
		// gives 1, 16 and 17 give 2.
		if (MissionCount > 8) {			
			enemyLv = (MissionCount/8);
		} else {
			enemyLv = 0;
		}

		

		// Random.Range with ints excludes its maximum, so each segment gets 3 or 4 enemies, evenly
		// spaced with the last at the segment's right edge; a 10-wide segment with 4 enemies
		// places them 2.5, 5, 7.5 and 10 past its left edge.
		for(int i = 0;i < stageSplitCount;i++){
			int spawnCount = Random.Range (3, 5);
            float spawnBasePosition = LowerLeft.x+spawnPosition*i;
            for (int j = 0; j < spawnCount; j++)
            {
                float spawnRandomPositionX = spawnBasePosition + ((spawnPosition / spawnCount)) + ((spawnPosition / spawnCount) * j);
                Vector3 spawnPos = new Vector3(spawnRandomPositionX,3,0);
                GameObject tmpEnemy;

                float LvupFactorHp=0;
                float LvupFactorAttack=0;
                float LvupFactorCoin=0;                

                    // Only the last enemy of a segment can be a boss, and only when BossDataList
                    // has an entry for this segment's mission number, which rises by one per
                    // segment.
                    if (j == spawnCount-1 && BossDataList.Exists(x=>x.MissonNum == InitMissionCount))
                    {
                        BossData tmpBossData = BossDataList.Find(x => x.MissonNum == InitMissionCount);
                        // The boss spawns one unit left of its slot.
                        returnEnemyData enemydata = enemyObjectReturn(tmpBossData.Type,spawnPos - Vector3.right);
                        tmpEnemy = enemydata.Enemy;
                        LvupFactorHp = enemydata.LvupFactorHp;
                        LvupFactorAttack = enemydata.LvupFactorAttack;
                        LvupFactorCoin = enemydata.LvupFactorCoin;
                        CharacterStatusManager bossStatus = tmpEnemy.GetComponent<CharacterStatusManager>();
                        bossStatus.DROP_COIN = 15;
                        if (tmpBossData.Attribute != 0){
                            bossStatus.DROP_COIN = 20;
                        }
                        // Type 4 bosses take their colour from the boss data, forced to 4 past
                        // mission 128, and the colour replaces the growth factors from
                        // enemyObjectReturn and sets the coin drop.
                        if (tmpBossData.Type == 4){
                            bossStatus.COLOR = tmpBossData.Color;
                            if (MissionCount > 128){
                                bossStatus.COLOR = 4;
                            }
                            bossStatus.DROP_ITEM = 4;
                            if (bossStatus.COLOR == 0){
                                LvupFactorHp = 0.6f;
                                LvupFactorAttack = 2f;
                                bossStatus.DROP_COIN = 20;
                            }else if (bossStatus.COLOR == 1){
                                LvupFactorHp = 0.6f;
                                LvupFactorAttack = 2f;
                                bossStatus.DROP_COIN = 30;
                            }else if (bossStatus.COLOR == 2){
                                LvupFactorHp = 0.8f;
                                LvupFactorAttack = 2.2f;
                                bossStatus.DROP_COIN = 40;
                            }else if (bossStatus.COLOR == 3){
                                LvupFactorHp = 1.0f;
                                LvupFactorAttack = 2.4f;
                                bossStatus.DROP_COIN = 50;
                            }else if (bossStatus.COLOR == 4){
                                LvupFactorHp = 1.2f;
                                LvupFactorAttack = 3.0f;
                                bossStatus.DROP_COIN = 60;
                            }
                        }else if(tmpBossData.Type == 3){
                            bossStatus.DROP_COIN = 9;
                            tmpEnemy.transform.localScale = Vector3.one * 2;
                        }else{
                            tmpEnemy.transform.localScale = Vector3.one * 2;
                        }
                        bossStatus.BOSS = true;
                        bossStatus.ATTRIBUTE = tmpBossData.Attribute;
                        bossStatus.ENEMY_TYPE = tmpBossData.Type;

                        //BOSSの体力は10倍で、こうげき力が　1.5倍
                        bossStatus.HP += (int)Mathf.Floor(bossStatus.HP * LvupFactorHp * enemyLv);
                        bossStatus.MAX_HP = tmpEnemy.GetComponent<CharacterStatusManager>().HP;
                        bossStatus.ATTACK += (int)Mathf.Floor(bossStatus.ATTACK * LvupFactorAttack * enemyLv);
                        bossStatus.HP = (int)Mathf.Floor(bossStatus.HP * 10);
                        bossStatus.MAX_HP = bossStatus.HP;
                        bossStatus.ATTACK = (int)Mathf.Floor(bossStatus.ATTACK * 1.5f);
                        bossCount++;
                    }
                    else
                    {
                        // The first enemy of the battle is always type 1 with attribute 0.
                        if (EnemyCount == 0)
                        {
                            //最初の敵雑魚で固定
                            returnEnemyData enemydata = enemyObjectReturn(1, spawnPos);
                            tmpEnemy = enemydata.Enemy;
                            LvupFactorHp = enemydata.LvupFactorHp;
                            LvupFactorAttack = enemydata.LvupFactorAttack;
                            LvupFactorCoin = enemydata.LvupFactorCoin;
                            CharacterStatusManager bossStatus = tmpEnemy.GetComponent<CharacterStatusManager>();
                            bossStatus.ATTRIBUTE = 0;
                        }
                        else
                        {
                            //敵の種類決定
                            int ranEnemyType = ReturnEnemyNum(Random.Range(0, 10));
                            // ReturnEnemyNum maps 0–9 to types 0, 1 and 3 with 30% each and type 2
                            // with 10%; ranEnemySuppot is 0 with chance 1 in 3, ranEnemyAttribute
                            // is 0 with chance 1 in 2.
                            int ranEnemyAttribute = Random.Range(0, 2);
                            int ranEnemySuppot = Random.Range(0,3);
                            returnEnemyData enemydata = enemyObjectReturn(ranEnemyType, spawnPos);
                            tmpEnemy = enemydata.Enemy;
                            LvupFactorHp = enemydata.LvupFactorHp;
                            LvupFactorAttack = enemydata.LvupFactorAttack;
                            LvupFactorCoin = enemydata.LvupFactorCoin;
                            CharacterStatusManager bossStatus = tmpEnemy.GetComponent<CharacterStatusManager>();
                            // Enemies whose status reports type 3 stay plain; others become
                            // attributed with chance 1 in 3, and type 2 always: they take the
                            // attribute from enemyObjectReturn, double coins, attack times 1.3
                            // floored, and half the time the matching drop item.
                            if (bossStatus.ENEMY_TYPE != 3)
                            {
                                if (ranEnemySuppot == 0 || bossStatus.ENEMY_TYPE == 2)
                                {
                                    bossStatus.ATTRIBUTE = enemydata.Attribute;
                                    bossStatus.DROP_COIN *= 2;
                                    bossStatus.ATTACK = (int)Mathf.Floor(bossStatus.ATTACK * 1.3f);
                                    if (ranEnemyAttribute == 0)
                                    {
                                        bossStatus.DROP_ITEM = enemydata.ItemId;
                                    }

                                    // Random.Range(0,11) yields 0–10, so an attributed type 1
                                    // enemy gets attribute 4 and item 4 with chance 1 in 11.
                                    if(bossStatus.ENEMY_TYPE == 1 && Random.Range(0,11) == 0)
                                    {
                                        bossStatus.ATTRIBUTE = 4;
                                        bossStatus.DROP_ITEM = 4;
                                    }
                                }
                            }
                        }

                        // Regular enemies get the same level growth as bosses without the boss
                        // multipliers: HP 10, factor 0.5 and enemyLv 2 give 20.
                        tmpEnemy.GetComponent<CharacterStatusManager>().HP += (int)Mathf.Floor(tmpEnemy.GetComponent<CharacterStatusManager>().HP * LvupFactorHp * enemyLv);
                        tmpEnemy.GetComponent<CharacterStatusManager>().MAX_HP = tmpEnemy.GetComponent<CharacterStatusManager>().HP;
                        tmpEnemy.GetComponent<CharacterStatusManager>().ATTACK += (int)Mathf.Floor(tmpEnemy.GetComponent<CharacterStatusManager>().ATTACK * LvupFactorAttack * enemyLv);

                        //敵の色変更
                        tmpEnemy.GetComponent<EnemyController>().InitializeEnemyColor();


                    }

				//共通情報
				tmpEnemy.GetComponent<CharacterStatusManager>().LV = enemyLv + 1;
				// Every spawned enemy goes under the character container and is named from the
				// running EnemyCount, so names keep counting up across stages.
				tmpEnemy.transform.parent = characterContainer.transform;
				EnemyCount++;
				tmpEnemy.name = "enemy"+EnemyCount.ToString();

			}

			// Moves the boss lookup to the next mission number for the next segment.
			InitMissionCount += 1;
		}
        //プレイヤー生成
		if (player == null) {
			// The player is spawned only when none was found, and only then is playerStartPosition
			// recorded, which stageReset and updateDistance read.
			player = ObjectPool.instance.GetGameObject(battleResourceManager.Player,startPosition, Quaternion.identity);
			player.transform.parent = characterContainer.transform;
			playerStartPosition = player.transform.position;
		}
	}

	//ステージのリセット
	void stageReset(){
		
		// Counts a finished stage, which adds one stage width to PlayerDistance, and returns the
		// player to the recorded start.
		StageCount++;
		player.transform.position = playerStartPosition;
		
	
	}
	void missionCount(){
		// A mission passes each time total distance crosses the next multiple of the segment
		// width: with width 80 the step is 10, so MissionCount 3 becomes 4 once
		// (int)PlayerDistance exceeds 30.
		float spawnInterval = StageRect.width / stageSplitCount;

		if ((int)PlayerDistance > MissionCount * spawnInterval) {
			MissionCount++;
			CommonData.Instance.CheckAchievement (MissionCount);
			CurrentMission.GetComponent<CurrentMissionController> ().PlayCutIn ();
			// BackAttack is raised on missions divisible by any of these numbers, such as 18, 26
			// or 40, and stays set until EnemyBackAttack clears it.
			if(MissionCount%9 == 0 || MissionCount%13 == 0 || MissionCount%20 == 0 || MissionCount%21 == 0 || MissionCount%29 == 0 || MissionCount%48 == 0 || MissionCount%55 == 0 || MissionCount%66 == 0 || MissionCount%75 == 0){
				BackAttack = true;
			}

		}
	}

	/// <summary>
	/// Spawns one enemy 2.5 units left of the player, facing right and targeting the player, scaled
	/// by the enemyLv left from the last stageInit; unlike stage enemies it also scales DROP_COIN
	/// and carries no attribute or item.
	/// </summary>
	public void EnemyBackAttack(){
		GameObject tmpEnemy;

		float LvupFactorHp;
		float LvupFactorAttack;
		float LvupFactorCoin;

		Vector3 spawnPos = player.transform.position + Vector3.left * 2.5f;

		base.GetComponent<BattleEffectController> ().PlayDeadEffect(1,spawnPos);



		//敵の種類決定
		int enemyKind = ReturnEnemyNum(Random.Range (0,10));
		int ranEnemyAttribute = Random.Range(0,1);
		int ranEnemySpecial = Random.Range (0,1);
		returnEnemyData enemydata = enemyObjectReturn(enemyKind, spawnPos);
		tmpEnemy = enemydata.Enemy;
		LvupFactorHp = enemydata.LvupFactorHp;
		LvupFactorAttack = enemydata.LvupFactorAttack;
		LvupFactorCoin = enemydata.LvupFactorCoin;
		CharacterStatusManager bossStatus = tmpEnemy.GetComponent<CharacterStatusManager>();

		bossStatus.ATTRIBUTE = 0;

		bossStatus.DROP_ITEM = 0;


		bossStatus.HP += (int)Mathf.Floor (tmpEnemy.GetComponent<CharacterStatusManager> ().HP * LvupFactorHp * enemyLv);
		bossStatus.MAX_HP = tmpEnemy.GetComponent<CharacterStatusManager> ().HP;
		bossStatus.ATTACK += (int)Mathf.Floor (tmpEnemy.GetComponent<CharacterStatusManager> ().ATTACK * LvupFactorAttack * enemyLv);
		bossStatus.DROP_COIN += (int)Mathf.Floor (tmpEnemy.GetComponent<CharacterStatusManager> ().DROP_COIN * LvupFactorCoin * enemyLv);


		



		//共通情報
		bossStatus.LV = enemyLv + 1;
		tmpEnemy.GetComponent<CharacterMoveController>().AttackTarget = player;
		tmpEnemy.GetComponent<CharacterMoveController> ().FaceRight = true;
		tmpEnemy.transform.eulerAngles = Vector3.up * 90;
		tmpEnemy.transform.parent = characterContainer.transform;
		EnemyCount++;
		tmpEnemy.name = "enemy" + EnemyCount.ToString ();


		// Clearing the flag limits this to one spawn per flagged mission.
		BackAttack = false;

	}

	//エネミー初期化
	void enemyInitialize(GameObject enemy,int type){
		// Brings an enemy to its starting state: status set by type through the resource manager,
		// then activation, then each controller's initializer, then its Rigidbody woken, stopped
		// and fully frozen.
		battleResourceManager.InitializeEnemyStatus(type,enemy.GetComponent<CharacterStatusManager>());
		enemy.SetActive(true);
		enemy.GetComponent<CharacterMotionController>().initialize();
		enemy.GetComponent<CharacterMoveController>().initialize();
		enemy.GetComponent<EnemyAnimationEvent>().Initialize();
		enemy.GetComponent<CharacterActionController>().Initialize();
		enemy.GetComponent<CharacterController>().enabled = true;
		enemy.GetComponent<Rigidbody>().WakeUp();
		enemy.GetComponent<Rigidbody>().velocity = Vector3.zero;
		enemy.GetComponent<Rigidbody>().mass = 1.0f;
		enemy.GetComponent<Rigidbody>().drag = 0.0f;
		enemy.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
	}


	/// <summary>
	/// Result of enemyObjectReturn: the spawned object, its per-level growth factors for HP, attack
	/// and coins, and the attribute and item it gets when attributed.
	/// </summary>
	class returnEnemyData
	{
		public GameObject Enemy;
		public float LvupFactorHp;
		public float LvupFactorAttack;
		public float LvupFactorCoin;
		public int Attribute;
		public int ItemId;
	}

	/// <summary>
	/// Picks the prefab for an enemy type, takes an instance from ObjectPool at the position and
	/// initializes it; types outside 0–4 use the type 0 prefab with zero growth, and type 4 leaves
	/// attribute and item at 0.
	/// </summary>
	returnEnemyData enemyObjectReturn(int type,Vector3 position){
		GameObject tmpEnemy;
		float LvupFactorHp = 0;
		float LvupFactorAttack = 0;
		float LvupFactorCoin = 0;
		int attribute = 0;
        int tmpitemId = 0;

		switch (type) {
			case 0: //スライム
				tmpEnemy = ObjectPool.instance.GetGameObject(battleResourceManager.Enemy01, position, Quaternion.identity);
				enemyInitialize (tmpEnemy, type);
				LvupFactorHp = 0.5f;
				LvupFactorAttack = 0.4f;
				LvupFactorCoin = 0.02f;
				attribute = 3;
                tmpitemId = 3;
				break;
			case 1: //カメ
				tmpEnemy = ObjectPool.instance.GetGameObject(battleResourceManager.Enemy02, position, Quaternion.identity);
				enemyInitialize (tmpEnemy, type);
				LvupFactorHp = 1f;
				LvupFactorAttack = 0.4f;
				LvupFactorCoin = 0.01f;
				attribute = 1;//石
                tmpitemId = 1;
				break;
			case 2://ウェイクマン
				tmpEnemy = ObjectPool.instance.GetGameObject(battleResourceManager.Enemy03, position, Quaternion.identity);
				enemyInitialize (tmpEnemy, type);
				LvupFactorHp = 1f;
				LvupFactorAttack = 1.5f;
				LvupFactorCoin = 0.03f;
				attribute = 2;
                tmpitemId = 2;
				break;
			case 3://ナメクジ
				tmpEnemy = ObjectPool.instance.GetGameObject(battleResourceManager.Enemy04, position, Quaternion.identity);
				enemyInitialize(tmpEnemy, type);
				LvupFactorHp = 1f;
				LvupFactorAttack = 0.4f;
				LvupFactorCoin = 0.08f;
				attribute = 0;
                tmpitemId = 0;	
			break;
		case 4://鬼
			tmpEnemy = ObjectPool.instance.GetGameObject (battleResourceManager.Enemy05, position, Quaternion.identity);
			enemyInitialize (tmpEnemy, type);
			LvupFactorHp = 1.2f;
			LvupFactorAttack = 3.8f;
			LvupFactorCoin = 0.05f;
                //attribute はステージのColor依存
			break;
		default:
			tmpEnemy = ObjectPool.instance.GetGameObject(battleResourceManager.Enemy01, position, Quaternion.identity);
			enemyInitialize(tmpEnemy, type);
			LvupFactorHp = 0;
			LvupFactorAttack = 0;
			LvupFactorCoin = 0;
			break;
		}

		returnEnemyData returnData = new returnEnemyData ();
		returnData.Enemy = tmpEnemy;
		returnData.LvupFactorHp = LvupFactorHp;
		returnData.LvupFactorAttack = LvupFactorAttack;
		returnData.LvupFactorCoin = LvupFactorCoin;
		returnData.Attribute = attribute;
        returnData.ItemId = tmpitemId;
		return returnData;
	}

	/// <summary>
	/// 0: 雑魚 01 
	/// 1: 雑鬼　02
	/// 2: 隼　03
	/// 3: 特殊雑魚　01 
	/// </summary>
	/// <returns>The enemy number.</returns>
	/// <param name="ran">Ran.</param>
	int ReturnEnemyNum(int ran){
		// Any value outside 0–9 returns type 0.
		int tmpEnemyType = 0;
		switch(ran){
		case 0:
		case 1:
		case 2:
			tmpEnemyType = 0;//01
			break;
		case 3:
		case 4:
		case 5:
			tmpEnemyType = 1;//02
			break;
		case 6:
		case 7:
		case 8:
			tmpEnemyType = 3;//03特殊
			break;
		case 9:
			tmpEnemyType = 2;//03
			break;
		}
		return tmpEnemyType;
	}

	/// <summary>
	/// Rebuilds StageRect from the stage collider's world bounds when the collider is set, then
	/// derives the four z=0 corners used by stageInit and the gizmo.
	/// </summary>
	void setStageRect(){
		if (stageCollider != null) {
			StageRect.center = Vector2.right * stageCollider.bounds.center.x + Vector2.up * stageCollider.bounds.center.y;
			StageRect.xMin = stageCollider.bounds.min.x;
			StageRect.xMax = stageCollider.bounds.max.x;
			StageRect.yMin = stageCollider.bounds.min.y;
			StageRect.yMax = stageCollider.bounds.max.y;

		}

		LowerLeft = new Vector3 (StageRect.xMin, StageRect.yMin, 0);
		UpperLeft = new Vector3 (StageRect.xMin, StageRect.yMax, 0);
		LowerRight = new Vector3 (StageRect.xMax, StageRect.yMin, 0);
		UpperRight = new Vector3 (StageRect.xMax, StageRect.yMax, 0);
	}
		
	/// <summary>
	/// NextState is a one-shot request consumed by Update; NowState is the phase whose per-frame
	/// work runs.
	/// </summary>
	public BattleState NowState;
	public BattleState NextState;
	/// <summary>
	/// EnemyCount counts every enemy spawned this battle and names them; zero marks the first
	/// spawn.
	/// </summary>
	public int EnemyCount;
	public int EnemyKillCount;
	public int MissionCount;
	public int StageCount;
    public List<BossData> BossDataList = new List<BossData>();
    private int bossCount = 0;
	public float PlayerDistance;
	public float ProgressPercent;
	/// <summary>
	/// Segment count shared by enemy spawning, mission spacing and the progress meter.
	/// </summary>
	private int stageSplitCount = 8;	//ステージ分割数
	/// <summary>
	/// Set by stageInit; EnemyBackAttack reuses it until the next stage.
	/// </summary>
	private int enemyLv;
	public GameObject player = null;
	private GameObject stageContainer;
	private GameObject characterContainer;
	private GameObject BattleUiRoot;
	private GameObject missionStart;
	private GameObject CurrentMission;
	private ProgressController progressController;
	private Vector3 playerStartPosition;
	private BattleResourceManager battleResourceManager;
	private Collider stageCollider;

	public bool BackAttack = false;
	
	public Rect StageRect;	//検知するカメラのエリアの大きさ

	public Vector3 LowerLeft;
	public Vector3 UpperLeft;
	public Vector3 LowerRight;
	public Vector3 UpperRight;

	/// <summary>
	/// HP seen by the previous UpDateUI call, used to detect a change and its direction.
	/// </summary>
	private int nowhp;
}
