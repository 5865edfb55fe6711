/*
 * Connects a character's logical state to its Animator in both directions. Every frame, Update
 * reads CharacterMoveController.NowState and sets the Animator's boolean parameters to match, and
 * it toggles the mover's SuperArmor. In the other direction, enter and exit notifications from the
 * Animator's StateMachineObservalbes behaviour, delivered through UniRx, are matched against
 * pre-hashed state names. Those matches set the AttackPhase combo counter, clear one-shot flags,
 * and end skill motions by writing back into the mover. initialize must run before anything else,
 * because it caches the Animator and mover that every other method uses.
 */
using UnityEngine;
using System.Collections;
using UniRx;

public class CharacterMotionController : MonoBehaviour {

  private Animator animator;
  private CharacterMoveController moveController; 	//キャラクターの移動関連コントローラー
  private StateMachineObservalbes _stateMachineObservables;   //ステートマシン定義の遷移通知用オブジェクト
  /// <summary>
  /// Set true on every state enter and false on every state exit, so it reflects only the most
  /// recent notification, not the whole transition.
  /// </summary>
  public bool PlayingAnimation = false;

  /// <summary>
  /// Maps each state name to its boxed Animator.StringToHash value, so the enter and exit handlers
  /// can compare them against AnimatorStateInfo.shortNameHash; each lookup is cast back with (int).
  /// </summary>
  private Hashtable nameHash = new Hashtable();

  void Start () {
    initialize();
  }
  
  public void initialize () {
    // The Animator and mover are cached here, and StateMachineChange below dereferences animator,
    // so the hashes and subscriptions depend on this step coming first.
    animator = gameObject.GetComponent<Animator>();
    moveController = this.GetComponent<CharacterMoveController>();

    //Animatorで指定するモーション名をハッシュ化
    nameHash["wait"] = Animator.StringToHash("wait");
    nameHash["run"] = Animator.StringToHash("run");
    nameHash["jump"] = Animator.StringToHash("jump");
    nameHash["jump_second"] = Animator.StringToHash("jump_second");
    nameHash["fall"] = Animator.StringToHash("fall");
    nameHash["landing"] = Animator.StringToHash("landing");
    nameHash["attack_01"] = Animator.StringToHash("attack_01");
    nameHash["attack_02"] = Animator.StringToHash("attack_02");
    nameHash["attack_03"] = Animator.StringToHash("attack_03");
    nameHash["attack_04"] = Animator.StringToHash("attack_04");
    nameHash["attack_05"] = Animator.StringToHash("attack_05");
    nameHash["run_attack"] = Animator.StringToHash("run_attack");
    nameHash["fall_attack"] = Animator.StringToHash("fall_attack");
    nameHash["backstep"] = Animator.StringToHash("backstep");
    nameHash["damage_s"] = Animator.StringToHash("damage_s");
    nameHash["down"] = Animator.StringToHash("down");
    nameHash["daed"] = Animator.StringToHash("dead");
    nameHash["ghostability"] = Animator.StringToHash("ghostability");

    //ステートマシンが変更された際のイベントを登録
    StateMachineChange ();
  }

  //ステートマシンを変更する際に使用するメソッド
  public void StateMachineChange () {
    // GetBehaviour returns the StateMachineObservalbes instance attached to the Animator's current
    // controller; each of its state enter and exit streams then calls the matching handler with
    // only the short name hash.
    _stateMachineObservables = animator.GetBehaviour<StateMachineObservalbes>();
    _stateMachineObservables.OnStateEnterObservable.Subscribe( 
      AnimatorStateInfo => { OnStateChangeEnter(AnimatorStateInfo.shortNameHash); } );
    _stateMachineObservables.OnStateExitObservable.Subscribe( 
      AnimatorStateInfo => { OnStateChangeExit(AnimatorStateInfo.shortNameHash); } );
  }

  /// <summary>
  /// On entering attack_0N, AttackPhase is set to N+1 (attack_01 gives 2, attack_05 gives 6).
  /// Entering wait resets it to 0, so the combo starts over from idle.
  /// </summary>
  private void OnStateChangeEnter (int shortNameHash) {
    PlayingAnimation = true;
    if (shortNameHash == (int)nameHash["wait"]) {
      animator.SetInteger("AttackPhase",0);    //攻撃状態を初期化
      // This applies only to the player; for the player, entering wait also switches the weapon
      // off, so a hit collider left enabled by an attack animation is reset here.
      if (GetComponent<PlayerController>()) {
        GetComponent<PlayerController>().Weapon.GetComponent<WeaponAttackTrigger>().NonActiveWeapon();
      }
    }else if (shortNameHash == (int)nameHash["attack_01"]) {
      animator.SetInteger("AttackPhase",2);
    }else if (shortNameHash == (int)nameHash["attack_02"]) {
      animator.SetInteger("AttackPhase",3);
    }else if (shortNameHash == (int)nameHash["attack_03"]) {
      animator.SetInteger("AttackPhase",4);
    }else if (shortNameHash == (int)nameHash["attack_04"]) {
      animator.SetInteger("AttackPhase",5);
    }else if (shortNameHash == (int)nameHash["attack_05"]) {
      animator.SetInteger("AttackPhase",6);
    }else if (shortNameHash == (int)nameHash["damage_s"]) {
      // Damage_s is cleared as soon as damage_s starts, so the flag works as a one-shot request
      // rather than a held state.
      animator.SetBool("Damage_s",false);
    }
  }

  private void OnStateChangeExit(int shortNameHash) {
    PlayingAnimation = false;
    if (shortNameHash == (int)nameHash["wait"]) {

    }else if (shortNameHash == (int)nameHash["run"]) {
      // Leaving run clears Move; on its next frame checkCharacterState sets Move again if the
      // mover is still in the Move state.
      animator.SetBool("Move",false);   //走りをキャンセル
    }else if (shortNameHash == (int)nameHash["jump"] || 
      shortNameHash == (int)nameHash["jump_second"] || 
      shortNameHash == (int)nameHash["landing"] || 
      shortNameHash == (int)nameHash["attack_01"] || 
      shortNameHash == (int)nameHash["attack_02"] || 
      shortNameHash == (int)nameHash["attack_03"] || 
      shortNameHash == (int)nameHash["attack_04"] || 
      shortNameHash == (int)nameHash["run_attack"] ||
      shortNameHash == (int)nameHash["backstep"] || 
      shortNameHash == (int)nameHash["damage_s"] ||
      shortNameHash == (int)nameHash["down"]) {
    }else if (shortNameHash == (int)nameHash["ghostability"]) {
      GetComponent<CharacterMoveController>().PlayingSkillMotion = false;
      moveController.NowState = CharacterMoveController.CharacterState.Idle;
      moveController.NextState = CharacterMoveController.CharacterState.None;
      animator.SetBool("Skill",false);
    }
  }

  //計算したキャラクターの動き(CharacterMoveController)を監視
  private void checkCharacterState() {
    // The mover's state drives the Animator once per frame. SuperArmor is true only in Skill,
    // Damage leaves it unchanged, and None and Sleep change nothing.
    switch (moveController.NowState) {
    case CharacterMoveController.CharacterState.Idle:
      animator.SetBool("wait",true);
      animator.SetBool("Move",false);
      animator.SetBool("Damage_s",false);
      animator.SetBool("Attack",false);
      animator.SetBool("Skill",false);
      animator.SetBool("Move",false);
      moveController.SuperArmor = false;
      break;
    case CharacterMoveController.CharacterState.Move:
      animator.SetBool("wait",false);
      animator.SetBool("Move",true);
      animator.SetBool("Attack",false);
      moveController.SuperArmor = false;
      break;
    case CharacterMoveController.CharacterState.Attack:
      animator.SetBool("Attack",true);
      animator.SetBool("Move",false);
      moveController.SuperArmor = false;
      break;
    case CharacterMoveController.CharacterState.Skill:
      animator.SetBool("Skill",true);
      animator.SetBool("Move",false);
      animator.SetBool("Attack",false);
      moveController.SuperArmor = true;
      break;
    case CharacterMoveController.CharacterState.Dead:
      animator.SetBool("Dead",true);
      animator.SetBool("Attack",false);
      animator.SetBool("Move",false);
      moveController.SuperArmor = false;
      break;
    case CharacterMoveController.CharacterState.Damage:
      // Besides setting the flag, Damage jumps straight to the damage_s state by name instead of
      // waiting for a transition.
      animator.Play("damage_s");
      animator.SetBool("Damage_s",true);
      animator.SetBool("Attack",false);
      animator.SetBool("Move",false);
      break;
    }
  }

  //すべてのフラグを下ろす
  private void flagFalse() {
    animator.SetBool("Move",false);
    animator.SetBool("Damage_s",false);
    animator.SetBool("Attack",false);
    animator.SetBool("Skill",false);
    animator.SetBool("Move",false);
  }

  /// <summary>
  /// While CharacterMoveController disables this component for Sleep, this per-frame sync stops,
  /// but the state notification subscriptions still fire.
  /// </summary>
  void Update () {
    //animationStateに遷移したときStateMachineBehaviourが変更を検知してイベントを送ってくれる
    //↓でキャラクターとアニメーションの橋渡しをする
    checkCharacterState();
  }
}
