/*
 * Carries out a character's skills from Skill(attribute, count). The three attack skills swap in a
 * skill animation and place pooled effects and hit objects whose damage is ATTACK × ATTACK_BUFF ×
 * count × a per-skill rate. Buff skills write multipliers to CharacterStatusManager and show an
 * effect that follows the character. A buff ends through a UniRx-wrapped countdown that only
 * advances while Root's Pausable is not pausing, then all buffs are reset. A new buff first stops
 * any running countdown through the shared yieldCancelFlg and isObserveSkillCountDownDoing flags,
 * so the older timer cannot end it.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using System;
using System.Collections.Generic;

/**
 * スキルの発動を管理するクラス
 */
public class SkillController : MonoBehaviour {

	private GameObject FireSkillEffect;
	private GameObject WaterSkillEffect01;
	private GameObject WaterSkillEffect02;
	private GameObject WaterSkillEffect03;
	private GameObject WindSkillEffect;
	private GameObject shotObject;
	private GameObject rangeAttackCollider;
	/// <summary>
	/// Holds the latest fire or wind hit sphere; each new fire or wind skill overwrites it.
	/// </summary>
	private GameObject rangeAttackColliderInstance;
	private GameObject passiveAttackUpEffect;
	private GameObject passiveDefenceUpEffect;
	private GameObject passiveCriticalUpEffect;
	private GameObject passiveSpecialEffect;
    private GameObject recoveryEffect;

	private int skillLevel = 1;
	/// <summary>
	/// Seconds a normal buff lasts in unpaused time; the special skill passes its own 30 instead.
	/// </summary>
	private float passiveEffectTime = 10;

	// スキル発動モーション
	public AnimationClip SkillFireMotion;
	public AnimationClip SkillWaterMotion;
	public AnimationClip SkillWindMotion;

	//エフェクトコンテナ
	private GameObject effectContainer;

	// カウントダウン中断フラグ
	private bool yieldCancelFlg;

    private StateMachineObservalbes _stateMachineObservables;

	// ポーズ状態監視
	private Pausable pauseBattle;

	// カウント中かどうか
	private bool isObserveSkillCountDownDoing;

	// Queueに入れて処理するインスタンス
	private Queue<IDisposable> queue = new Queue<IDisposable>();

	/// <summary>
	/// Step of the buff countdown in seconds: each step waits this long and subtracts it only if
	/// the battle is not paused, so a 10-second buff with 3 paused steps ends after about 13
	/// seconds.
	/// </summary>
	private float nextFlame = 1f;	// カウントの処理時間

	/// <summary>
	/// Loads every prefab once and finds the effect container and Root's Pausable; the skill
	/// routines rely on all of these, so Skill must not be called before this has run.
	/// </summary>
	private void Awake()
	{

		// エフェクトコンテナ読み込み
		FireSkillEffect = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/SkillFire/30_eff_skl_sd00_001");
		WaterSkillEffect01 = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/SkillWater/30_eff_skl_sd01_001");
		WaterSkillEffect02 = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/SkillWater/30_eff_skl_sd01_001_icerock");
		WaterSkillEffect03 = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/SkillWater/30_eff_skl_sd01_001_icerock_break");
		WindSkillEffect = (GameObject)Resources.Load ("TeamBresources/Prefab/Effect/SkillWind/30_eff_skl_bw01_001");
		shotObject = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/Shot");
		rangeAttackCollider = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/RangeAttackSphereCollider");

		passiveAttackUpEffect = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/PassiveEffectSword");
		passiveDefenceUpEffect = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/PassiveEffectShield");
		passiveCriticalUpEffect = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/PassiveEffectExclamation");
		passiveSpecialEffect = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/SpEffect7");
		recoveryEffect = (GameObject) Resources.Load ("TeamBresources/Prefab/Effect/UIEffect/SpEffectHeal");


		// 攻撃判定に所持者を登録。
		// rangeAttackColliderはセット毎に生成するように変更
		rangeAttackCollider.GetComponent<RangeAttackController> ().Owner = this.gameObject;

        // エフェクトの親オブジェクトの追加
        effectContainer = GameObject.Find("/EffectContainer");

		// The countdown reads pausing from this component once per step.
		pauseBattle = GameObject.Find ("Root").GetComponent<Pausable> ();

	}

	/// <summary>
	/// Attributes outside 0–7 match no case and do nothing. count is the skill level: buff routines
	/// map it through a table, and attack routines multiply damage by it directly. Only the three
	/// attack skills play the skill voice.
	/// </summary>
	public void Skill(int attribute, int count){

		this.skillLevel = count;

		switch(attribute){
		//武器　　 火
		case 0:
			AudioManager.Instance.SkillCV ();
			UseSkillFire (count);
			break;
		//杖　　　 水
		case 1:
			AudioManager.Instance.SkillCV ();
			UseSkillWater (count);
			break;
		//盾　　   風
		case 2:
			AudioManager.Instance.SkillCV ();
			UseSkillWind (count);
			break;
		//攻撃力増加
		case 3:
			UsePassiveSkillAttackUp (count);
			break;
		//防御力増加
		case 4:
			UsePassiveSkillDefenceUp (count);
			break;
		//クリティカル増加
		case 5:
			UsePassiveSkillCriticalUp (count);
			break;
		//回復
		case 6:
			UseSkillRecovery (count);
			break;
		//S
		case 7:
			UseSkillSpecial (count);
			break;
		}
	}

    private void Start(){

	}

	//パッシブ属性用関数群
	private void UsePassiveSkillAttackUp(int count){

		// 他バフを0に戻す
		buffReset();

		// Levels 1–6 give multipliers 2, 5, 9, 15, 22 and 30, and any other count keeps 1.0, the
		// neutral value buffReset restores. buffReset runs first, so one passive buff replaces
		// another instead of stacking. With this at level 3, a level-2 fire skill from ATTACK 10
		// deals 10 × 9 × 2 × 4.5 = 810.
		float count_attack = 1.0f;
		switch (count){
		case 1:
			count_attack = 2.0f;
			break;
		case 2:
			count_attack = 5.0f;
			break;
		case 3:
			count_attack = 9.0f;
			break;
		case 4:
			count_attack = 15.0f;
			break;
		case 5:
			count_attack = 22.0f;
			break;
		case 6:
			count_attack = 30.0f;
			break;
		}

		// Stays in force until passiveEffectHide resets it after the countdown, or until another
		// buff or the special skill calls buffReset.
		this.GetComponent<CharacterStatusManager> ().ATTACK_BUFF = count_attack;

		//エフェクト追加
        StartCoroutine(effectTimeManager(passiveEffectTime, passiveAttackUpEffect));
	}

	private void UsePassiveSkillDefenceUp(int count){

		// 他バフを0に戻す
		buffReset();

		// Same level table as the attack buff: 2, 5, 9, 15, 22 or 30 for levels 1–6, otherwise
		// 1.0.
		float count_defence = 1.0f; 
		switch (count){
		case 1:
			count_defence = 2.0f;
			break;
		case 2:
			count_defence = 5.0f;
			break;
		case 3:
			count_defence = 9.0f;
			break;
		case 4:
			count_defence = 15.0f;
			break;
		case 5:
			count_defence = 22.0f;
			break;
		case 6:
			count_defence = 30.0f;
			break;
		}

		this.GetComponent<CharacterStatusManager> ().DEFENCE_BUFF = count_defence;

		//エフェクト追加
                StartCoroutine(effectTimeManager(passiveEffectTime, passiveDefenceUpEffect));
    }

	private void UsePassiveSkillCriticalUp(int count){

		// 他バフを0に戻す
		buffReset();

		// The critical bonus is an integer: 10, 24, 40, 58, 78 or 98 for levels 1–6, otherwise 0,
		// the same neutral value buffReset writes.
		int critical = 0; 
        switch (count)
        {
            case 1:
                critical = 10;
                break;
            case 2:
                critical = 24;
                break;
            case 3:
                critical = 40;
                break;
            case 4:
                critical = 58;
                break;
            case 5:
                critical = 78;
                break;
            case 6:
                critical = 98;
                break;
        }

		this.GetComponent<CharacterStatusManager> ().CRITICAL_BUFF = critical;

		//エフェクト追加
			StartCoroutine(effectTimeManager(passiveEffectTime, passiveCriticalUpEffect));
	}

	/// <summary>
	/// Heals and permanently raises MAX_HP with no timer, and calls neither buffReset nor
	/// effectTimeManager, so an active buff keeps running. hp_recovery is the heal percentage for
	/// levels 1–6; other levels heal nothing but still add 50 × count to MAX_HP.
	/// </summary>
	private void UseSkillRecovery(int count){

        // 回復
        int hp_recovery = 0;
		int heal = 0;
		switch (count)
		{
		case 1:
			hp_recovery = 10;
			heal = 5; 
			break;
		case 2:
			hp_recovery = 25;
			heal = 11; 
			break;
		case 3:
			hp_recovery = 40;
			heal = 17;
			break;
		case 4:
			hp_recovery = 55;
			heal = 23; 
			break;
		case 5:
			hp_recovery = 70;	  
			heal = 29;
			break;
		case 6:
			hp_recovery = 90;
			heal = 35;
			break;
		}

		// 最大HPに応じて回復する処理
		CharacterStatusManager status = this.GetComponent<CharacterStatusManager> ();
		// The division runs last, so MAX_HP 250 at level 2 gives 250 * 25 / 100 = 62, and a MAX_HP
		// under 100 heals too.
		int recovery_value = status.MAX_HP * hp_recovery / 100;

		int nomal_reward = 50; // ノーマル報酬
		// Keeps the maximum from before the raise, so the heal percentage is taken of the old
		// MAX_HP.
		int nomal_max = status.MAX_HP; // 上限比較

		// Example: MAX_HP 200 and HP 150 at level 3 give MAX_HP 350 and HP 150 + 200 × 40 / 100 =
		// 230, which is below the new maximum.
		status.MAX_HP += nomal_reward * count;
		status.HP += nomal_max * hp_recovery / 100;
		// The clamp fires when the heal outgrows the raise: MAX_HP 1000 at full HP and level 1
		// gives HP 1100 against a new MAX_HP of 1050, so HP becomes 1050.
		if (status.HP > status.MAX_HP)
		{
			status.HP = status.MAX_HP;
		}

		//エフェクト追加
		GameObject effect = (GameObject)ObjectPool.instance.GetGameObject(recoveryEffect, gameObject.transform.position, Quaternion.identity);
		effect.name = "RecoveryEffect";
		effect.transform.parent = effectContainer.transform;
		effect.GetComponent<PassiveEffectController>().Target = gameObject;
        ObjectPool.instance.ReleaseGameObject(effect, 4.0f);
    }

	private void UseSkillSpecial(int count){

		// 他バフを0に戻す
		buffReset();

		// 各バフを設定する
		CharacterStatusManager status = this.GetComponent<CharacterStatusManager> ();
		// All three buffs are set at once to 50, above the level-6 attack and defence value of 30.
		// It ends like the passive buffs, through effectTimeManager.
		status.ATTACK_BUFF = 50.0f;
		status.DEFENCE_BUFF = 50.0f;
		status.CRITICAL_BUFF = 50;

		// As in recovery, the old maximum feeds the 40 percent heal while MAX_HP grows by a flat
		// 50.
		int nomal_max = status.MAX_HP;

		status.MAX_HP += 50;
		// As in recovery, MAX_HP 250 gives 250 * 40 / 100 = 100 HP, the division last.
		status.HP += nomal_max * 40 / 100;
		if (status.HP > status.MAX_HP)
		{
			status.HP = status.MAX_HP;
		}
			
		//エフェクト追加
        float passiveEffectTime = 30;
		// The local 30 hides the 10-second field, so this buff and its effect last three times as
		// long as a passive buff in unpaused time.
		StartCoroutine(effectTimeManager(passiveEffectTime, passiveSpecialEffect));

		//30秒スキル音声開始
		AudioManager.Instance.Play7SkillME(30.0f);
    }

	/// <summary>
	/// エフェクト時間管理
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="passiveEffectTime">Pasive effect time.</param>
	/// <param name="effect">Effect.</param>
    IEnumerator effectTimeManager(float passiveEffectTime , GameObject effect ){
		// 下記の1and2条件時は、それが終わるまで待機(現在のスキルを終了する)
		// 1. カウントダウンが実行中の場合は、一旦終了(中断されるまで待機)
		// 2. スキル効果の解除が予定されている状態
		if (  isObserveSkillCountDownDoing ||  IsInvoking("passiveEffectHide") ) {

			// Asks the running countdown to stop, then waits until it clears both flags. Without
			// this wait, two countdowns would run at once and the older one would hide the new
			// effect. With only the hide pending, no countdown is there to clear the flag.
			this.yieldCancelFlg = isObserveSkillCountDownDoing;
			while ( true ) {
				// Both flags are false once the countdown has stopped. In the case where only a
				// hide is pending they are already false, so the loop exits without yielding.
				if ( this.isObserveSkillCountDownDoing == false && this.yieldCancelFlg == false ) {
					break;
				}
				yield return null;
			}

			// Hides the old effect before passiveEffectInit makes the new one. The pending hide is
			// cancelled so it cannot reset the buff this call belongs to.
			effectHide();
			// 設定されていたスキル解除処理をキャンセルする
			CancelInvoke("passiveEffectHide");

		}

		// A new effect and a new countdown start every time, whether or not an older one had to be
		// stopped.
		passiveEffectInit (effect);
		passiveEffectHideScheduler(passiveEffectTime);

	}

		/// <summary>
		/// Creates the effect with Instantiate, not the pool, and names it PassiveEffect, the name
		/// effectHide looks for under the container; Target makes it follow the character.
		/// </summary>
		private void passiveEffectInit(GameObject effect) {
			// エフェクトの初期化処理
			GameObject instantiateObj  = (GameObject) Instantiate(effect, this.gameObject.transform.position , this.transform.rotation ) ;
			instantiateObj.GetComponent<PassiveEffectController>().Target = gameObject;
			instantiateObj.name = "PassiveEffect";
			instantiateObj.transform.parent = effectContainer.transform;
		}

		/// <summary>
		/// Turns countDownCoroutine into a stream of remaining seconds. Where lets only the final
		/// value ≤ 0 through, so the subscriber runs once on a normal finish. It does not run on a
		/// cancel, since that path completes without such a value.
		/// </summary>
		private void passiveEffectHideScheduler(float passiveEffectTime) {
			// エフェクトを隠す処理
			IDisposable inter = Observable
					.FromCoroutine<float>(observer =>  countDownCoroutine(observer,passiveEffectTime ))
					.Where(x => x <= 0)
					.Subscribe(x => {
						// Scheduled by name through Invoke so effectTimeManager can detect it with
						// IsInvoking and cancel it; clearing the flags releases any
						// effectTimeManager waiting on this countdown.
						Invoke("passiveEffectHide" , 0);
						isObserveSkillCountDownDoing = false;
						yieldCancelFlg = false;
					});

			queue.Enqueue( inter );
		}

		/// <summary>
		/// Emits the remaining time once per unpaused step, and sets the running flag first so a
		/// buff started meanwhile knows to cancel it. Example: 10 seconds with no pause emits 9, 8,
		/// … 1, 0, and the 0 is what ends the buff.
		/// </summary>
		private IEnumerator countDownCoroutine( IObserver<float> observer , float passiveEffectTime) {
				isObserveSkillCountDownDoing = true;
				float currentTime = passiveEffectTime;

				while (currentTime > 0)
				{

					yield return new WaitForSeconds(nextFlame);

					// yieldキャンセルフラグが立っている場合は、処理を停止する。
					if (yieldCancelFlg) {
						// On a cancel request, clears both flags so the waiting effectTimeManager
						// can go on. It then completes without sending a value ≤ 0, so no hide is
						// scheduled.
						yieldCancelFlg = false;
						isObserveSkillCountDownDoing = false;
						observer.OnCompleted();
						yield break;
					}

					// While paused, the one-second wait still passes but is neither subtracted nor
					// emitted, which stretches the buff by the paused time.
					if (!pauseBattle.pausing) {
						currentTime = currentTime - nextFlame;
						observer.OnNext(currentTime);
					}

				}

				observer.OnCompleted();
		}



		/// <summary>
		/// Ends a buff: stops the skill music, which in this class only the special skill starts,
		/// then sets all buffs back to neutral and hides the effect.
		/// </summary>
		private void passiveEffectHide()
		{
		AudioManager.Instance.Stop7SkillME();
			//他バフを全て0に戻す
			buffReset();
			effectHide ();
		}

	/// <summary>
	/// Neutral values are 1 for both multipliers and 0 for the critical bonus.
	/// </summary>
	void buffReset(){
		//他バフを全て0に戻す
		this.GetComponent<CharacterStatusManager>().ATTACK_BUFF = 1;
		this.GetComponent<CharacterStatusManager>().DEFENCE_BUFF = 1;
		this.GetComponent<CharacterStatusManager>().CRITICAL_BUFF = 0;
		effectHide ();
	}

    void effectHide()
    {
        // エフェクト削除
		if (effectContainer.transform.Find ("PassiveEffect") != null) {
			// Transform.Find matches a direct child by name, so only the first PassiveEffect under
			// the container is hidden per call.
			effectContainer.transform.Find ("PassiveEffect").GetComponent<PassiveEffectController> ().Hide ();
		}
    }

    //アニメーション切替メソッド
    private void changeSkillMotion(AnimationClip motion)
    {
		// Builds a new override controller over the current one on every skill, swapping each clip
		// whose original name contains "skl" for the given motion. It then moves the character
		// into the Skill state.
		var anim = GetComponent<Animator>();
		var controller = anim.runtimeAnimatorController;
		var overrideController = new AnimatorOverrideController();
		overrideController.name = "NewController";
		overrideController.runtimeAnimatorController = controller;
		// clips hands back an array; the replacements take effect only when it is assigned back
		// below.
		var clips = overrideController.clips;
		for (var i = 0; i < overrideController.clips.Length; i++)
		{
			string clipName = overrideController.clips[i].originalClip.name;
			if (clipName.IndexOf("skl") >= 0) {  //スキルの時のみモーション差し替え
				
				clips[i].overrideClip = motion;
			}
		}
		overrideController.clips = clips;

		// The animator gets the new controller before the motion and move controllers are told to
		// change state.
		anim.runtimeAnimatorController = overrideController;
		this.GetComponent<CharacterMotionController>().StateMachineChange();

		this.GetComponent<CharacterMoveController> ().NextState = CharacterMoveController.CharacterState.Skill;
	}

// 火属性処理
public void UseSkillFire(int count)
{
	AudioManager.Instance.GAFireSE ();
	changeSkillMotion (this.SkillFireMotion);

	bool faceRight = GetComponent<CharacterMoveController>().FaceRight;
	// Subtracting Vector3.left adds right, so when facing right the sphere sits 3 units right and
	// 1 up. Facing left moves it to 3 left and turns the effect to yaw -90.
	Vector3 instantiatePoint =  this.gameObject.transform.position -  Vector3.left * 3f + Vector3.up * 1f;
	GameObject instantiateFireSkillEffect = ObjectPool.instance.GetGameObject(FireSkillEffect, this.gameObject.transform.position, FireSkillEffect.transform.rotation);
		float rate = 4.5f;

		instantiateFireSkillEffect.transform.position = this.gameObject.transform.position;

        if (!faceRight)
        {
			instantiateFireSkillEffect.transform.eulerAngles = new Vector3(0, -90, 0);
			instantiatePoint = this.gameObject.transform.position + Vector3.left * 3f  + Vector3.up * 1f;
        }

		//スキル当たり判定を生成
		rangeAttackColliderInstance = ObjectPool.instance.GetGameObject (rangeAttackCollider, instantiatePoint, Quaternion.identity);
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().Initialize ();
        //スキル当たり判定の親を設定
		rangeAttackColliderInstance.transform.SetParent (this.gameObject.transform);
		// スキル当たり判定の座標を修正

		rangeAttackColliderInstance.transform.position = instantiatePoint;
		// Parented to the character so it moves with them; fire sets the radius to 5, while wind's
		// sphere is grown from 0 to 3 by UpdateRadius instead.
		rangeAttackColliderInstance.GetComponent<SphereCollider> ().radius = 5f;

		// ダメージや属性を登録。
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().Attribute = 1;
		// ATTACK 20 with no buff (1) at level 2 gives 20 × 1 × 2 × 4.5 = 180. Attribute 1 here is
		// the hit's element code, not Skill's attribute index 0.
		rangeAttackColliderInstance.GetComponent<RangeAttackController>().Damage = this.GetComponent<CharacterStatusManager>().ATTACK * this.GetComponent<CharacterStatusManager>().ATTACK_BUFF * count * rate;

		ObjectPool.instance.ReleaseGameObject (instantiateFireSkillEffect, 4.0f);
		// Started by method name, so the string must match hitColliderActivate.
		StartCoroutine ("hitColliderActivate");
    }

    //スキル当たり判定の判定時間設定
	private IEnumerator hitColliderActivate()
    {
		// This routine's own instance, taken before another fire or wind skill within these 3
		// seconds replaces the shared field.
		GameObject rangeAttackColliderInstance = this.rangeAttackColliderInstance;
        //即時発動回避用
        yield return new WaitForSeconds(0.2f);

		// Owner is set again after the first 0.2 s. AttackDelay then follows a fixed schedule: 0.2
		// at 0.2, 0.4, 0.6, 0.8, 1.0 and 1.2 s, 0.5 at 1.7 s and 1.0 at 2.2 s.
		rangeAttackColliderInstance.GetComponent<RangeAttackController>().Owner = this.gameObject;
		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.2f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.2f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.2f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.2f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.2f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.2f;
        yield return new WaitForSeconds(0.5f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 0.5f;
        yield return new WaitForSeconds(0.5f);

		rangeAttackColliderInstance.GetComponent<RangeAttackController>().AttackDelay = 1.0f;
        yield return new WaitForSeconds(1.0f);

		// Back to the pool 3.2 seconds after the coroutine started.
		ObjectPool.instance.ReleaseGameObject (rangeAttackColliderInstance);
    }

	// 水属性処理
	public void UseSkillWater(int count)
    {
		AudioManager.Instance.GAWaterSE ();
		changeSkillMotion (this.SkillWaterMotion);

		// Facing left mirrors the spawn offset to 2 units left, aims the shot left and flips the
		// effect angle. -180 and 180 give the same base rotation, but the rock's half-angle
		// becomes -90 or +90.
		bool faceRight = GetComponent<CharacterMoveController>().FaceRight;
		Vector3 basis = Vector3.right * 2; 
		Vector3 point = Vector3.right; 
		float effectAngle = -180; // 生成時に角度修正挿入
		float rate = 30.0f;

		if (!faceRight)
        {  
			// スキル座標修正 及び顔の向き修正
			basis = -basis;
			point = Vector3.left;
			effectAngle = 180;
		}

		// 土台氷エフェクト
		GameObject shotEffect = ObjectPool.instance.GetGameObject (WaterSkillEffect01, this.gameObject.transform.position, Quaternion.identity);
		shotEffect.transform.position = this.gameObject.transform.position;
		shotEffect.transform.rotation = Quaternion.AngleAxis (effectAngle, Vector3.up);
		shotEffect.GetComponent<ParticleSystem> ().Play();

		// 射出体オブジェクト
		GameObject rockEffect = ObjectPool.instance.GetGameObject (WaterSkillEffect02, this.gameObject.transform.position, this.gameObject.transform.rotation);
		GameObject rockTarget = ObjectPool.instance.GetGameObject (shotObject, this.gameObject.transform.position, Quaternion.identity);

		// The rock effect sits at the shot object's local origin, so it travels with the shot.
		rockEffect.transform.parent = rockTarget.transform;
		// x軸の角度値を考慮しない回転にする
		rockEffect.transform.localPosition = Vector3.zero;
		rockEffect.transform.localRotation = Quaternion.AngleAxis (effectAngle/2, Vector3.up);
		rockEffect.GetComponent<ParticleSystem>().Play();


        // The shot starts 2 units ahead of the character and 1.2 up, with z forced to 0.
        Vector3 instantiatePoint =  this.gameObject.transform.position + basis + Vector3.up * 1.2f;
		instantiatePoint.z = 0.0f;
		rockTarget.transform.position = instantiatePoint;
		rockTarget.GetComponent<ShotController>().Owner = this.gameObject;
		// Collider off and speed 0 keep the rock still and unable to hit until ShotCoroutine fires
		// it one second later.
		rockTarget.GetComponent<BoxCollider>().enabled = false;
		rockTarget.GetComponent<ShotController>().TargetPoint = point;
		rockTarget.GetComponent<ShotController>().Speed = 0;
		rockTarget.GetComponent<ShotController>().Penetration = false;
		rockTarget.GetComponent<ShotController>().HitEffect = (GameObject)WaterSkillEffect03;
		rockTarget.GetComponent<ShotController>().Attribute = 2;
		// Rate 30: ATTACK 20 × buff 1 × level 2 × 30 = 1200; attribute 2 is the hit's element
		// code.
		rockTarget.GetComponent<ShotController>().Damage = this.GetComponent<CharacterStatusManager>().ATTACK * this.GetComponent<CharacterStatusManager>().ATTACK_BUFF * count * rate;

		// 土台呼び出し破棄
		ObjectPool.instance.ReleaseGameObject (shotEffect);


		// Started by name with the shot as its argument, so the string must match ShotCoroutine.
		StartCoroutine ("ShotCoroutine", rockTarget);
    }

	/// <summary>
	/// 射出体生成時間決め
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="target">生成対象のオブジェクト</param>
	private IEnumerator ShotCoroutine(GameObject target)
    {
		// After one second the box becomes 5.2 × 2.5 × 1, the collider turns on and the shot
		// launches at speed 1; it returns to the pool 0.4 seconds later.
		yield return new WaitForSeconds(1);
		target.GetComponent<BoxCollider>().size = new Vector3(5.2f, 2.5f,1.0f);
		target.GetComponent<BoxCollider>().enabled = true;
		target.GetComponent<ShotController>().Speed = 1;
		target.GetComponent<ShotController>().ShotStart();
		
		ObjectPool.instance.ReleaseGameObject (target, 0.4f);
	}

	public void UseSkillWind(int count)
    {
	    AudioManager.Instance.GAWindSE ();
		changeSkillMotion (this.SkillWindMotion);
			
		bool faceRight = GetComponent<CharacterMoveController>().FaceRight;
		// The sphere sits at the character's own position, parented to them.
		Vector3 instantiatePoint = GetComponent<Transform> ().position;
		float rate = 6.2f;
	
		GameObject windSkillEffect = ObjectPool.instance.GetGameObject (WindSkillEffect, this.gameObject.transform.position, Quaternion.identity);
		windSkillEffect.transform.position = this.gameObject.transform.position;
		windSkillEffect.GetComponent<ParticleSystem>().Play();

		//スキル当たり判定を生成
		rangeAttackColliderInstance = ObjectPool.instance.GetGameObject (rangeAttackCollider, instantiatePoint, Quaternion.identity);
		rangeAttackColliderInstance.transform.SetParent(this.gameObject.transform);
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().Initialize ();

		// スキル当たり判定の座標を修正
		rangeAttackColliderInstance.transform.position = instantiatePoint; 
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().Owner = this.gameObject;
		rangeAttackColliderInstance.GetComponent<RangeAttackController>().MaxHitCount = 5;
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().AttackDelay = 0.4f;
		rangeAttackColliderInstance.GetComponent<RangeAttackController> ().Attribute = 3;
		// Rate 6.2: ATTACK 20 × 1 × level 2 × 6.2 = 248; attribute 3 is the hit's element code.
		rangeAttackColliderInstance.GetComponent<RangeAttackController>().Damage = this.GetComponent<CharacterStatusManager>().ATTACK * this.GetComponent<CharacterStatusManager>().ATTACK_BUFF * count * rate;

		//円の直径を変化させる
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0
			, "to", 3f
			, "delay", 0.3f
			, "time", 0.4f
			, "onupdate", "UpdateRadius"));						

		//4秒後に破棄
		ObjectPool.instance.ReleaseGameObject (windSkillEffect, 4.0f);
		// The tween above grows the radius from 0 to 3 between 0.3 and 0.7 seconds through
		// UpdateRadius. Both objects go back to the pool after 4 seconds.
		ObjectPool.instance.ReleaseGameObject (rangeAttackColliderInstance, 4.0f);
    }

    //スキルの当たり判定の半径更新用
	private void UpdateRadius(float value)
	{
		// Writes through the shared field at each tween update, so it resizes whichever sphere
		// that field holds at that moment.
		this.rangeAttackColliderInstance.GetComponent<SphereCollider>().radius = value;
	}
}
