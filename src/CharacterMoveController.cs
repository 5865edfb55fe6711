/*
 * Runs one character's behaviour as a state machine, for both the player and enemies, with the
 * Player flag choosing which. Each Update has three phases. First, when no transition is pending,
 * the current state picks NextState from targets, ranges, HP and the battle state. Next, a pending
 * NextState runs its one-time entry effects and becomes NowState. Last, NowState steers movement,
 * facing and death cleanup before gravity and CharacterController.Move are applied. Other
 * components write NextState, timer, DeadEnd and PlayingSkillMotion to push it along. The main
 * ones are the animation event handlers, CharacterMotionController and Damaged.
 */
using UnityEngine;

public class CharacterMoveController : MonoBehaviour {
  public enum CharacterState {
    None, Sleep, Idle, Move, Attack, Skill, Damage, Dead
  };
  [HideInInspector] public GameObject Weapon;

  public float Gravity = 9.8f;                        //重力
  public float Speed = 1.5f;                          //移動速度
  public GameObject AttackTarget;                     //自動で攻撃する対象
  public GameObject TappedAttackTarget;               //タップで攻撃する対象
  public GameObject GoalTarget;                       //目的地オブジェクト
  /// <summary>
  /// A value of Vector3.zero means no tap target, so a tap exactly at the origin is treated as
  /// none.
  /// </summary>
  public Vector3 TapTarget;                           //タップ対象の座標
  private Vector3 moveTarget;                         //移動する対象、目的地か攻撃対象
  private bool goaled = false;                        //ゴールに到達したか
  private bool isDead = false;                        //死亡処理用一回だけ実行するため
  private bool attackPossible = false;                //攻撃を開始するための判定に使う
  public bool FaceRight = true;            				  //右か左か
  public float SearchRange = 6.0f;                    //敵を探す判定
  public float AttackRange = 2.0f;                    //攻撃を始める判定
  public float AttackedDelay = 3.0f;                  //攻撃間隔
  private bool AttackOk = true;
  public bool Player = true;
  public bool IsBoss = false;         								//ボスかをしめす
  public bool DeadEnd = false;       									//死亡モーションが終了したことを示す
  public bool SuperArmor = false;										//スーパーアーマー。ダメージを受けない状態。
  [HideInInspector] public Vector3 Center;
  [HideInInspector] public bool PlayingSkillMotion = false;
  private CharacterController characterController;    //キャラクター制御用コンポーネント
  private Vector3 moveDirection;                      //移動制御用ベクトル
  private BattleController battleController;
  private GameObject root;

  /// <summary>
  /// Seconds since the last attack reset; it is compared with AttackedDelay, and the attack
  /// animation event handlers set it back to 0.
  /// </summary>
  [HideInInspector] public float timer;

  public CharacterState NowState = CharacterState.None;//現在のキャラクターの状態
  /// <summary>
  /// Set to None whenever no transition is waiting; the decision phase in Update runs only while it
  /// is None.
  /// </summary>
  public CharacterState NextState = CharacterState.None;

  private GameObject PlayerObj;      //敵専用　プレーヤーのオブジェクトを格納する用。

  void Start() {
    initialize ();
  }
  
  //初期化。クラス内で他のオブジェクトから参照するコンポーネントはここで取得
  public void initialize () {
    root = GameObject.Find("/Root");
    NowState = CharacterState.None;
    // Setting NowState to None and NextState to Idle makes the first Update commit Idle through
    // the normal transition path.
    NextState = CharacterState.Idle;
    characterController = this.GetComponent<CharacterController>();
    battleController = root.GetComponent<BattleController>();

    // An enemy with no preset target turns to face left, yaw -90, and looks for the spawned player
    // clone under its parent, so the player's target can be cleared when this enemy dies.
    if (!Player && AttackTarget == null) {
      FaceRight = false;
      this.transform.eulerAngles = Vector3.up*-90;
      GameObject parent = this.gameObject.transform.parent.gameObject;
      PlayerObj = parent.FindDeep("PlayerCharacter(Clone)", true);
    }
    isDead = false;
  }
  
  //フレーム処理
  void Update() {
    timer += Time.deltaTime; //攻撃間隔計算用
    //動作パターンをもとに、状態をかえる（停止してる状態から、攻撃状態に遷移）
    if (NextState == CharacterState.None) {
      switch (NowState) {
      case CharacterState.Sleep :
         searchAttackTarget ();
        // Finding a target wakes a sleeping enemy: the motion controller and the Rigidbody that
        // were stopped on entering Sleep are turned back on.
        if (AttackTarget != null) {       
          NextState = CharacterState.Move;
          this.GetComponent<CharacterMotionController>().enabled = true;
          this.GetComponent<Rigidbody>().WakeUp ();
        }
        if (GetComponent<CharacterStatusManager>().HP <= 0){         
          this.GetComponent<CharacterMotionController>().enabled = true;
          NextState = CharacterState.Dead;
        }
        break;
      case CharacterState.Idle :
        // A goal or tap starts movement only while the battle is in Playing.
        if (GoalTarget != null && battleController.NowState == BattleController.BattleState.Playing) {
          NextState = CharacterState.Move;
        }
        if (TapTarget != Vector3.zero && battleController.NowState == BattleController.BattleState.Playing) {
          NextState = CharacterState.Move;
        }
        if (AttackTarget == null) {
          searchAttackTarget();
        }else {
          bool AttackInRange = CheckAttackTargetInRange();
          if (AttackInRange) {
            // An attack starts only after the cooldown has passed. For example, with AttackedDelay
            // 3.0, a target in range 2.5 s after the last reset keeps the character in Idle until
            // timer goes above 3.0.
            if (timer > AttackedDelay) {
              NextState = CharacterState.Attack;
            }else{
              NextState = CharacterState.Idle;
            }
          }else {
            NextState = CharacterState.Move;
          }
          if (AttackTarget.GetComponent<CharacterStatusManager>().HP <= 0) {
            NextState = CharacterState.Idle;          
          }
        }
        // An enemy that finds no target goes back to Sleep, overriding any Move chosen from a goal
        // or tap.
        if(!Player && AttackTarget == null){
          NextState = CharacterState.Sleep;
        }
        if (GetComponent<CharacterStatusManager>().HP <= 0){         
          NextState = CharacterState.Dead;
        }
        break;
      case CharacterState.Move :
        if (GoalTarget != null) {
          // The goal counts as reached within 0.1 on x or once the character has passed it to the
          // right. The battle is then asked to move to StageEnd.
          if (Mathf.Abs(transform.position.x - GoalTarget.transform.position.x) < 0.1f  //足踏みしてたら止まる
            || transform.position.x > GoalTarget.transform.position.x) {                 //行き通ったら止まる
            NextState = CharacterState.Idle;
            goaled = true;
            battleController.NextState = BattleController.BattleState.StageEnd;
          }
        }
        if (AttackTarget != null) {
          bool AttackInRange = CheckAttackTargetInRange();
          if (AttackInRange) {
            if (timer > AttackedDelay) {
              NextState = CharacterState.Attack;
            }else{
              NextState = CharacterState.Idle;
            }
          }
        }
        // A tap clears the automatic target, so the tap point wins over fighting. The tap is
        // cleared once x is within 0.1 of it or the character is at or past the goal.
        if (TapTarget != Vector3.zero) {                                     
          NextState = CharacterState.Move;
          AttackTarget = null;
          if (Mathf.Abs(transform.position.x - TapTarget.x) < 0.1f //x座標が目的地と同じか、通り過ぎたらActionをWaitに
            || transform.position.x >= GoalTarget.transform.position.x){ 
            TapTarget = Vector3.zero;
            NextState = CharacterState.Idle;
          }
        }
        break;
      case CharacterState.Attack :
        if (AttackTarget != null) {
          bool AttackInRange = CheckAttackTargetInRange();
          // When the target's HP reaches 0, both the found and tapped targets are dropped so the
          // next search begins empty. Otherwise Attack ends from outside, for example when an
          // enemy's attack animation event sets NextState to Idle.
          if (AttackTarget.GetComponent<CharacterStatusManager>().HP <= 0) {
            NextState = CharacterState.Idle;
            AttackTarget = null;
            if (TappedAttackTarget != null) {
              TappedAttackTarget = null;
            }
          }
        }else {
          NextState = CharacterState.Idle;          
        }
        if (GetComponent<CharacterStatusManager>().HP <= 0){         
          NextState = CharacterState.Dead;
        }
        //背後からの攻撃をするか
        if (root.GetComponent<BattleController>().BackAttack) {
          root.GetComponent<BattleController>().EnemyBackAttack();
        }
        break;
      case CharacterState.Skill :
        // The character stays in Skill until PlayingSkillMotion is cleared, which
        // CharacterMotionController does when the ghostability motion exits.
        if(!PlayingSkillMotion){
          NextState = CharacterState.Idle;
        }
        break;
      case CharacterState.Damage :
        // Damage lasts for a single pass of this decision switch; on the next frame the character
        // goes to Idle, or to Dead if HP is gone.
        if (GetComponent<CharacterStatusManager>().HP <= 0){
          NextState = CharacterState.Dead;
        }else{
          NextState = CharacterState.Idle;
        }
        break;
      }
    }
          
    //状態切り替えの処理。Actionが変わった時に一度だけ処理を行う
    if (NextState != CharacterState.None) {
      // Entry effects run once per transition. After them the pending state is committed and
      // NextState goes back to None.
      switch (NextState) {
      case CharacterState.Sleep :
        this.GetComponent<CharacterMotionController>().enabled = false;//スクリプト止める
        this.GetComponent<Rigidbody>().Sleep ();
        break;
      case CharacterState.Idle :
        moveDirection.x = 0;
        break;
      case CharacterState.Move :
        break;
      case CharacterState.Skill :
        PlayingSkillMotion = true;
        break;
      case CharacterState.Damage :
        break;
      case CharacterState.Dead :
        // isDead guards the death sequence so it runs only once, even if Dead is requested again.
        if (!isDead) {
          moveDirection.x = 0;
          AttackTarget = GoalTarget = null;
          Vector3 dropPoint = characterController.bounds.center; // a switched-off controller's bounds are empty
          // Turning the CharacterController off stops the Move call at the end of Update, leaving
          // the body to the Rigidbody from here on.
          characterController.enabled = false;
          if (!Player) {
            GetComponent<EnemyController>().Weapon.GetComponent<WeaponAttackTrigger>().NonActiveWeapon();
            // Coins drop only when DROP_COIN is positive, and an item whenever DROP_ITEM is not 0;
            // both appear at the centre captured before the controller was turned off.
            if (GetComponent<CharacterStatusManager>().DROP_COIN > 0) {
              root.GetComponent<BattleItemController>().PopCoin(GetComponent<CharacterStatusManager>().DROP_COIN,dropPoint);
            }
            if (GetComponent<CharacterStatusManager>().DROP_ITEM != 0) {
              root.GetComponent<BattleItemController>().PopItem(GetComponent<CharacterStatusManager>().DROP_ITEM,dropPoint);
            }
            Vector3 blowedMoveBuff = Vector3.zero;
            // The enemy is thrown up and away from the way it faces. Facing right gives a velocity
            // of (-10, 5, 0); facing left gives (10, 5, 0).
            if (FaceRight) {
              blowedMoveBuff = Vector3.up * 5 + Vector3.left * 10;
            }else{
              blowedMoveBuff = Vector3.up * 5 + Vector3.right * 10;
            }
            // Removing every Rigidbody constraint lets the knocked-back body move and rotate
            // freely.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<Rigidbody>().velocity = blowedMoveBuff;
            root.GetComponent<BattleEffectController>().PlayBlowEffect( gameObject );
            AudioManager.Instance.EnemyBlowOffSE();
          }
          isDead = true;
        }
        break;
      }
          NowState = NextState;
          NextState = CharacterState.None;
      }

    //状態に応じてキャラクターを制御
    switch (NowState) {
    case CharacterState.Idle :
      moveDirection.x = 0;
      break;
    case CharacterState.Move :
      // moveTarget is rebuilt every frame, in priority order: goal, then the attack target, then
      // the tap point. For the player it is then held at or before the goal's x.
      moveTarget = Vector3.zero;
      if (AttackTarget == null) {
        searchAttackTarget ();
      }
      if (GoalTarget != null) {
        moveTarget = GoalTarget.transform.position;
      }
      //目標地点よりも攻撃対象が近い場合、CharacterControllerの仕様上、その場で攻撃
      if (AttackTarget != null) {
        // The character stops AttackRange short on its own side of the target. For example, at x 0
        // with the target at x 5 and AttackRange 2, moveTarget.x becomes 3; once the gap is 2 or
        // less, the goal or tap target is kept instead.
        if (Mathf.Abs (transform.position.x - AttackTarget.transform.position.x) > AttackRange ) {
          moveTarget = AttackTarget.transform.position;
          if (transform.position.x < AttackTarget.transform.position.x) {
            moveTarget = new Vector3(AttackTarget.transform.position.x - AttackRange, AttackTarget.transform.position.y, AttackTarget.transform.position.z);
          }else {
            moveTarget = new Vector3(AttackTarget.transform.position.x + AttackRange, AttackTarget.transform.position.y, AttackTarget.transform.position.z);
          }
        }
      }
      if ((TapTarget != Vector3.zero) ) {
        moveTarget = TapTarget;
      }
      if (Player) {                                                                            //進み過ぎないように（バグ防止）
        if (moveTarget.x > GoalTarget.transform.position.x) { 
          moveTarget = new Vector3(GoalTarget.transform.position.x,transform.position.y,transform.position.z);
        }
      }
      AnimatorStateInfo animState = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
      if (moveTarget != Vector3.zero) {
        // Speed and direction change only while the run animation is playing, so a move has no
        // effect until the Animator has actually entered run.
        if (animState.IsName("run")) {
          if (transform.position.x < moveTarget.x) {
            moveDirection.x = Speed;
            FaceRight = true;
          } else {
            moveDirection.x = -Speed;
            FaceRight = false;
          }
        }

        //目標地点が右にあるなら右を向かせる
        if (FaceRight) {
          transform.eulerAngles = Vector3.up *90f;
        } else {
          transform.eulerAngles = Vector3.up *-90f;
        }
      }else {
        moveDirection.x = 0;
      }
      break;
    case CharacterState.Attack :
    case CharacterState.Skill :
      // Attacking and using a skill keep the character in place and only turn it toward the
      // target.
      moveDirection.x = 0;
      if (AttackTarget != null) {    //目標地点が右にあるなら右を向かせる
        if (transform.position.x < AttackTarget.transform.position.x) {
          FaceRight = true;
          transform.eulerAngles = Vector3.up * 90f;
        } else {
          FaceRight = false;
          transform.eulerAngles = Vector3.up * -90f;
        }
      }
      break;
    case CharacterState.Dead:
      // DeadEnd is set by the death animation's DeadMotionEnd handler, so this cleanup waits for
      // the death motion to finish.
      if(DeadEnd){
        if(Player){
          // For the player, the battle is moved to End only once, even though this branch runs on
          // every frame after DeadEnd is set.
          if (battleController.NowState != BattleController.BattleState.End) {                                  //AttackTargetをnullにしてるからBattleControllerのチェックを通過できてしまうが
            battleController.NextState = BattleController.BattleState.End;                                      //何度もやっても無意味なのでここでフラグによるチェックを行っている
          }
        }else{
          // A dead enemy goes back to the object pool after 0.2 s and clears the player's
          // AttackTarget so the player looks for a new one. Its effect is 2 for a boss and 1
          // otherwise. DeadEnd is reset so this runs only once.
          ObjectPool.instance.ReleaseGameObject(gameObject, 0.2f);
          if(PlayerObj != null){
            PlayerObj.GetComponent<CharacterMoveController>().AttackTarget = null;
          }
          if(IsBoss){
            root.GetComponent<BattleEffectController>().PlayDeadEffect(2,transform.position);
          }else{
            root.GetComponent<BattleEffectController>().PlayDeadEffect(1,transform.position);
          }
          DeadEnd = false;
        }
      }
      break;
    }
    
    if (characterController.isGrounded) {
    }else {
      // Downward speed builds up only while the character is not grounded; at a Gravity of 9.8 it
      // grows by about 0.16 per frame at 60 fps.
      moveDirection.y -= Gravity * Time.deltaTime;
    }
    moveDirection.z = 0;
    if (characterController.enabled) characterController.Move(moveDirection * Time.deltaTime);
    // Movement stays on the z = 0 plane: z velocity is zeroed before the move and the position is
    // set back onto the plane afterwards.
    transform.position = new Vector3(transform.position.x,transform.position.y,0);
  }
  
  public void Damaged (Vector3 hitPoint) {
    // A hit interrupts the character only while it is moving or idle, so attacks, skills and death
    // are not broken off. For the player, the camera still shakes on every hit.
    if (NowState == CharacterState.Move || NowState == CharacterState.Idle) {
      NextState = CharacterState.Damage;
      root.GetComponent<BattleEffectController>().PlayDamageEffect(1,hitPoint);
    }
    if(Player){
      Camera.main.GetComponent<BattleCameraController>().NextState = BattleCameraController.CameraState.Shake;
    }
  }

  private void searchAttackTarget () {
    RaycastHit hit;
    bool hitOk = false;
    // Four rays, each SearchRange long, are cast left and right from two heights: 0.3 above the
    // bottom of the controller and at its centre. Because checkTarget accepts a hit only while
    // AttackTarget is null, the first valid hit wins, in the order low-right, low-left,
    // centre-left, centre-right.
    Vector3 rayStart = 
    	new Vector3(characterController.bounds.center.x, characterController.bounds.min.y + 0.3f,characterController.bounds.center.z);
    Vector3 rayStart2 = characterController.bounds.center;
    if (AttackTarget == null) {
      if (Physics.Raycast (rayStart, Vector3.right, out hit, SearchRange)) {
        checkTarget(hit);
      }
      if (Physics.Raycast (rayStart, Vector3.left, out hit, SearchRange)) {
        checkTarget(hit);
      }
      if (Physics.Raycast (rayStart2, Vector3.left, out hit, SearchRange)) {
        checkTarget(hit);
      }
      if (Physics.Raycast (rayStart2, Vector3.right, out hit, SearchRange)) {
        checkTarget(hit);
      }
    }
  }
  private void checkTarget (RaycastHit hit) {
    // A hit counts only while nothing is found yet, and only if it is a living character whose
    // tag differs from ours. A tapped target replaces whatever was found.
    if ((hit.transform.tag == "Enemy" || hit.transform.tag == "Player") && AttackTarget == null) {
      if (hit.transform.gameObject.GetComponent<CharacterStatusManager>().HP > 0) {
        if (transform.tag != hit.transform.tag) {
          AttackTarget = hit.transform.gameObject;
        }
      }
    }
    if (TappedAttackTarget != null) {
      AttackTarget = TappedAttackTarget;
    }
  }
  private void OnControllerColliderHit (ControllerColliderHit hit) {
    if (Player) {
      if (hit.collider.tag == "Enemy") {
        attackPossible = true;
      }
    }else{
      if (hit.collider.tag == "Player") {
        attackPossible = true;
      }
    }
  }
  /// <summary>
  /// Requires a non-null AttackTarget with a CharacterController. The target counts as in range if
  /// a ray from the front face, 1 above the bottom and AttackRange long, hits an object with the
  /// target's name, or, failing that, if the two controllers' bounds overlap.
  /// </summary>
  private bool CheckAttackTargetInRange () {
    RaycastHit hit;
    Vector3 start,end;
    Vector3 attackTargetPos = AttackTarget.GetComponent<CharacterController>().bounds.center;
    bool attackInRange = false;
    if (FaceRight) {
      start = new Vector3(characterController.bounds.max.x,characterController.bounds.min.y + 1f, 0);
      end = Vector3.right;
    }else {
      start = new Vector3(characterController.bounds.min.x, characterController.bounds.min.y + 1f,0);
      end = Vector3.left;
    }
    //ターゲットがいるか、とその名前であるか
    Vector3 seeD = end - start;
    if (Physics.Raycast (start, end, out hit, AttackRange)) {
      if (hit.collider.gameObject.name == AttackTarget.gameObject.name) {
        attackInRange = true;
      }
    }
    if (!attackInRange) {
      if (characterController.bounds.Intersects(AttackTarget.GetComponent<CharacterController>().bounds)) {
        attackInRange = true;
      }
    }
    return attackInRange;
  }
}
